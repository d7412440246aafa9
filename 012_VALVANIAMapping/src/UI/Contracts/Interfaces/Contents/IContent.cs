using VALVANIA.Mapping.BLL.Contracts.DTOs;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Contents
{
    /// <summary>
    /// A view that can be shown as the window content.
    /// </summary>
    public interface IContent
    {
        /// <summary>
        /// Called once per load with the same settings for every view.
        /// </summary>
        void Fill(MappingSettingDTO mappingSetting);
    }
}
