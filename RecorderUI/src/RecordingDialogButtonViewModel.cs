/*
 * Bindable description of one dialog button: its caption, the command with its parameter, and
 * flags for acting as the default or cancel button. Every property is a stored field set through
 * the base class SetProperty, with no checks or logic of its own.
 */
namespace RecorderUI
{
    using System.Windows.Input;

    using WPFCommonViewModel.ViewModel;

    public class RecordingDialogButtonViewModel : ViewModelBase
    {
        private string _content;
        private ICommand _command;
        private object _commandParameter;
        private bool _isDefault;
        private bool _isCancel;

        public string Content
        {
            get => this._content;
            set => this.SetProperty(ref this._content, value);
        }

        public ICommand Command
        {
            get => this._command;
            set => this.SetProperty(ref this._command, value);
        }

        public object CommandParameter
        {
            get => this._commandParameter;
            set => this.SetProperty(ref this._commandParameter, value);
        }

        /// <summary>
        /// IsDefault and IsCancel are independent flags, and nothing here keeps them exclusive
        /// across buttons.
        /// </summary>
        public bool IsDefault
        {
            get => this._isDefault;
            set => this.SetProperty(ref this._isDefault, value);
        }

        public bool IsCancel
        {
            get => this._isCancel;
            set => this.SetProperty(ref this._isCancel, value);
        }
    }
}
