using System;

namespace SnagitCommonDotNet.Utilities
{
    public interface IAppUtilsController
    {
    }

    public interface IDotNetAppUtils
    {
    }

    public interface IIPCNotifyController
    {
    }

    public interface IRedirect
    {
    }

    public interface IWindowUtil
    {
    }

    public class VersatileCustomMessageBox
    {
        public event EventHandler<VersatileCustomMessageBoxEventArgs> ButtonSelected;

        public void SelectButton(string buttonText, int buttonIndex)
        {
            ButtonSelected?.Invoke(this, new VersatileCustomMessageBoxEventArgs { ButtonText = buttonText, ButtonIndex = buttonIndex });
        }
    }

    public class VersatileCustomMessageBoxEventArgs : EventArgs
    {
        public string ButtonText { get; set; }
        public int ButtonIndex { get; set; }
    }
}
