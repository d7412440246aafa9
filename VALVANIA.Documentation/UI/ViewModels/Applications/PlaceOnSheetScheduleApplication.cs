using CommunityToolkit.Mvvm.ComponentModel;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Applications;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Contents;
using VALVANIA.Documentation.UI.ViewModels.Contents;
using System.Collections.Generic;

namespace VALVANIA.Documentation.UI.ViewModels.Applications
{
    /// <summary>
    /// Окно размещения выбранной спецификации на листах.
    /// </summary>
    public class PlaceOnSheetScheduleApplication : ObservableObject, IPlaceOnSheetScheduleApplication
    {
        private readonly PlaceOnSheetScheduleContent _content;

        public PlaceOnSheetScheduleApplication(IDomainService domainService)
        {
            // The content gets this instance and the domain service it works through.
            _content = new PlaceOnSheetScheduleContent(domainService, this);
        }

        public IContent Content => _content;

        public void Fill(IEnumerable<ScheduleDTO> schedules, IEnumerable<SheetDTO> sheets)
        {
            // The schedules are set before the sheets.
            Fill(schedules);
            SetSheets(sheets);
        }

        public void Fill(IEnumerable<ScheduleDTO> schedules) => _content.SetSchedules(schedules);

        /// <summary>
        /// The window also calls this, through the interface, when it is constructed with sheets.
        /// </summary>
        public void SetSheets(IEnumerable<SheetDTO> sheets) => _content.SetSheets(sheets);
    }
}
