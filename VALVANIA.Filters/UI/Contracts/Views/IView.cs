using System;

namespace VALVANIA.Filters.UI.Contracts.Views
{
    public interface IView
    {
        void Show();
        /// <summary>
        /// Takes a native window handle, so the view can be owned by Revit's main window.
        /// </summary>
        void SetOwner(IntPtr intPtr);
    }
}
