/*
 * Shows exceptions, plain and dialog messages, and a save-file dialog that takes an extension and
 * returns a string.
 */
using System;
using VALVANIA.Documentation.BLL.Contracts.Exceptions;
namespace VALVANIA.Documentation.BLL.Contracts.Interfaces;

public interface IMessageServise
{
    void ThrowException(object sender, Exception ex);
    void ShowMessage(string message);
    void ShowDialogMessage(string message);
    string SaveFileDialog(string extension);
}
