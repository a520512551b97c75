/*
 * A property setter stores its field through SetProperty, so a single equality check decides both
 * the write and whether PropertyChanged fires.
 */
namespace WPFCommonViewModel.ViewModel
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Base of the view models: raises PropertyChanged when SetProperty changes a field
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Equality uses EqualityComparer&lt;T&gt;.Default, so an equal value leaves the field
        /// alone and returns false; CallerMemberName supplies propertyName, for example "Rect" from
        /// the Rect setter.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            // The field is written before the event so handlers that read the property see the new
            // value.
            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers the null-conditional call does nothing.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
