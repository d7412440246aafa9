/*
 * Application contract filled from a collection of schedule DTOs, with sheets passed alongside
 * them or supplied separately through SetSheets.
 */
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using System.Collections.Generic;

namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Applications
{
    public interface IPlaceOnSheetScheduleApplication : IApplication
    {
        void Fill(IEnumerable<ScheduleDTO> schedules, IEnumerable<SheetDTO> sheets);
        void Fill(IEnumerable<ScheduleDTO> schedules);
        void SetSheets(IEnumerable<SheetDTO> sheets);
    }
}
