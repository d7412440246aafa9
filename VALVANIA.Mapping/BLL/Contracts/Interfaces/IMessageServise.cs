/*
 * Reports exceptions and shows messages; ShowDialog differs from ShowDialogMessage by returning a
 * bool answer.
 */
using System;

namespace VALVANIA.Mapping.BLL.Contracts.Interfaces
{
    public interface IMessageServise
    {
        void ThrowException(object sender, Exception ex);
        void ShowMessage(string message);
        void ShowDialogMessage(string message);
        bool ShowDialog(string message);
    }
}
