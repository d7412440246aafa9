using CommunityToolkit.Mvvm.ComponentModel;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Applications;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Contents;
using VALVANIA.Documentation.UI.ViewModels.Contents;
using System;
using System.Threading.Tasks;

namespace VALVANIA.Documentation.UI.ViewModels.Applications
{
    /// <summary>
    /// Окно сбора спецификации: показывает собранную ведущую спецификацию и передает ее на размещение.
    /// </summary>
    public class CollectScheduleApplication : ObservableObject, ICollectScheduleApplication
    {
        private readonly IDomainService _domainService;

        private readonly CollectScheduleContent _content;

        /// <summary>
        /// Set by AttachOnPlace. Until then Place does nothing.
        /// </summary>
        private Action<MainScheduleInformationDTO> _onPlace;

        public CollectScheduleApplication(IDomainService domainService)
        {
            _domainService = domainService;
            // The content gets this instance so its place command can call Place.
            _content = new CollectScheduleContent(domainService, this);
        }

        public IContent Content => _content;

        /// <summary>
        /// Заново собирает данные ведущей спецификации.
        /// </summary>
        public Task Fill() => _domainService.GetMainScheduleData(Fill);

        /// <summary>
        /// Callback for collected data. It rebuilds the content's group and level lists.
        /// </summary>
        public void Fill(MainScheduleInformationDTO information) => _content.SetSchedule(information);

        /// <summary>
        /// Replaces any earlier handler; only one is kept.
        /// </summary>
        public void AttachOnPlace(Action<MainScheduleInformationDTO> onPlace) => _onPlace = onPlace;

        internal void Place(MainScheduleInformationDTO schedule) => _onPlace?.Invoke(schedule);
    }
}
