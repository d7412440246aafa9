/*
 * Application contract filled either asynchronously with no input or from a main schedule DTO,
 * plus a registered callback taking that DTO.
 */
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using System;
using System.Threading.Tasks;

namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Applications
{
    public interface ICollectScheduleApplication : IApplication
    {
        Task Fill();
        void Fill(MainScheduleInformationDTO information);
        void AttachOnPlace(Action<MainScheduleInformationDTO> onPlace);
    }
}
