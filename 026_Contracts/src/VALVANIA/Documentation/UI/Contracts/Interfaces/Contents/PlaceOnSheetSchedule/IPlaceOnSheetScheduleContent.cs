using System.Collections.Generic;
using VALVANIA.Documentation.BLL.Contracts.DTOs;

namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.PlaceOnSheetSchedule
{
    public interface IPlaceOnSheetScheduleContent : IContent
    {
        void SetSchedules(IEnumerable<ScheduleDTO> schedules);
        void SetSheets(IEnumerable<SheetDTO> sheets);
    }
}
