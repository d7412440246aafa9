/*
 * View contract adding a native window handle and a show-then-hide call.
 */
using System;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Views
{
    public interface IConfigureMappingView : IView
    {
        IntPtr WindowHandle { get; }
        void ShowAndHide();
    }
}
