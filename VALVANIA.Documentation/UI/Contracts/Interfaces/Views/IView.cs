/*
 * View contract covering modeless and dialog display, closing, load state, and owner linkage
 * through IntPtr handles.
 */
using System;

namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Views
{
    public interface IView
    {
        bool IsLoaded { get; }
        void Show();
        bool? ShowDialog();
        void Close();
        void SetOwner(IntPtr intPtr);
        IntPtr GetIntPtr();
    }
}
