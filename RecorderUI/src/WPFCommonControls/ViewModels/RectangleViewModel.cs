namespace WPFCommonControls.ViewModels
{
    using System.Windows;
    using WPFCommonViewModel.ViewModel;

    /// <summary>
    /// A rectangle in points, such as a recording selection, with change notification
    /// </summary>
    public class RectangleViewModel : ViewModelBase
    {
        private Rect _rect;

        public Rect Rect
        {
            get => this._rect;
            set => this.SetProperty(ref this._rect, value);
        }
    }
}
