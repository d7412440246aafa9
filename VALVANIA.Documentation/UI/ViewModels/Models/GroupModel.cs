using VALVANIA.Documentation.BLL.Contracts.DTOs;

namespace VALVANIA.Documentation.UI.ViewModels.Models
{
    /// <summary>
    /// Группа спецификации с резервом (в процентах), который задает пользователь.
    /// </summary>
    public class GroupModel : CheckableItem<GroupScheduleInformationDTO>
    {
        public double Stock
        {
            get => Item.Stock;
            set
            {
                Item.Stock = value;
                OnPropertyChanged();
            }
        }
    }
}
