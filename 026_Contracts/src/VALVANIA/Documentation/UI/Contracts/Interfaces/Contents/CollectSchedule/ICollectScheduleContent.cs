using VALVANIA.Documentation.BLL.Contracts.DTOs;

namespace VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.CollectSchedule
{
    public interface ICollectScheduleContent : IContent
    {
        void SetSchedule(MainScheduleInformationDTO schedule);
    }
}
