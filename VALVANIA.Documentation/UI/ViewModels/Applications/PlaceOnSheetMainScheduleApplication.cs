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
    /// Окно размещения ведущей спецификации на листах.
    /// </summary>
    public class PlaceOnSheetMainScheduleApplication : ObservableObject, IPlaceOnSheetMainScheduleApplication
    {
        private readonly PlaceOnSheetMainScheduleContent _content;

        public PlaceOnSheetMainScheduleApplication(IDomainService domainService)
        {
            // The content gets this instance and the domain service it works through.
            _content = new PlaceOnSheetMainScheduleContent(domainService, this);
        }

        public IContent Content => _content;

        public void Fill(MainScheduleInformationDTO information, IEnumerable<SheetDTO> sheets)
        {
            // The schedule is set before the sheets.
            Fill(information);
            SetSheets(sheets);
        }

        public void Fill(MainScheduleInformationDTO information) => _content.SetSchedule(information);

        /// <summary>
        /// The window also calls this, through the interface, when it is constructed with sheets.
        /// </summary>
        public void SetSheets(IEnumerable<SheetDTO> sheets) => _content.SetSheets(sheets);
    }
}
