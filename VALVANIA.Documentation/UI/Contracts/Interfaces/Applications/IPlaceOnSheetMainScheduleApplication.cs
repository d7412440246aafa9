/*
 * Application contract filled from a main schedule DTO, with sheets passed in the same call or
 * supplied separately through SetSheets.
 */
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using System.Collections.Generic;

namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Applications
{
    public interface IPlaceOnSheetMainScheduleApplication : IApplication
    {
        void Fill(MainScheduleInformationDTO information, IEnumerable<SheetDTO> sheets);
        void Fill(MainScheduleInformationDTO information);
        void SetSheets(IEnumerable<SheetDTO> sheets);
    }
}
