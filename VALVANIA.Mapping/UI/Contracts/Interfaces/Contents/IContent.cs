using VALVANIA.Mapping.BLL.Contracts.DTOs;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Contents
{
    /// <summary>
    /// A view that can be shown as the window content.
    /// </summary>
    public partial interface IContent
    {
    }
}
