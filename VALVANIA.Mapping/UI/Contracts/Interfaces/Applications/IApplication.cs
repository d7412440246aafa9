/*
 * Window state shared by applications: the shown content and the window size.
 */
using VALVANIA.Mapping.UI.Contracts.Interfaces.Contents;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Applications
{
    public partial interface IApplication
    {
        IContent Content { get; set; }

        int WidthWindow { get; set; }

        int HeightWindow { get; set; }
    }
}
