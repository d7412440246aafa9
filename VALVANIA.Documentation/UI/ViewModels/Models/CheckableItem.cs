using CommunityToolkit.Mvvm.ComponentModel;

namespace VALVANIA.Documentation.UI.ViewModels.Models
{
    /// <summary>
    /// Элемент списка с отметкой (группа или уровень спецификации).
    /// </summary>
    public class CheckableItem<T> : ObservableObject
    {
        private bool _isChecked = true;

        private T _item;

        public T Item { get => _item; set => SetProperty(ref _item, value); }

        public bool IsChecked { get => _isChecked; set => SetProperty(ref _isChecked, value); }
    }
}
