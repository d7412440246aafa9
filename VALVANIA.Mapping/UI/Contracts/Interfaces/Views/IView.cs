/*
 * Abstracts a view that can show, show as a dialog with a nullable result, close, report whether
 * it is loaded, and set or expose handles.
 */
using System;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Views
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
