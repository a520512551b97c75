/*
 * Declares five interfaces with no members, a message box class exposing a ButtonSelected event,
 * and an event-args type for it that carries no data.
 */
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
    }

    public class VersatileCustomMessageBoxEventArgs : EventArgs
    {
    }
}
