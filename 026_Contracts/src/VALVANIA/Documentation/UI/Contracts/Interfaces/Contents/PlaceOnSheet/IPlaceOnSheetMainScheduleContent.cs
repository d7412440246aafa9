using System.Collections.Generic;
using VALVANIA.Documentation.BLL.Contracts.DTOs;

namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.PlaceOnSheet
{
    public interface IPlaceOnSheetMainScheduleContent : IContent
    {
        void SetSchedule(MainScheduleInformationDTO schedule);
        void SetSheets(IEnumerable<SheetDTO> sheets);
    }
}
