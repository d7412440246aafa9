/*
 * Pairs a value with a checked flag for binding; reassigning either one raises a property-change
 * notification.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace VALVANIA.Mapping.UI.ViewModels.Models
{
    public class CheckableItem<T> : ObservableObject
    {
        private bool _isChecked;

        private T _item;

        /// <summary>
        /// Fields are assigned directly, so construction raises no change notifications.
        /// </summary>
        public CheckableItem(T item, bool isChecked = false)
        {
            _item = item;
            _isChecked = isChecked;
        }

        public T Item { get => _item; set => SetProperty(ref _item, value); }

        public bool IsChecked { get => _isChecked; set => SetProperty(ref _isChecked, value); }
    }
}
