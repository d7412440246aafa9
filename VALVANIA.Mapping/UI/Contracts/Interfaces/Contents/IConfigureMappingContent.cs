using VALVANIA.Mapping.BLL.Contracts.DTOs;
using System.Collections.Generic;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Contents
{
    /// <summary>
    /// The main view, which receives pairs chosen in the add views.
    /// </summary>
    public partial interface IConfigureMappingContent : IContent
    {
    }
}
