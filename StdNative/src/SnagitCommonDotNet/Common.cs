using System;

namespace SnagitCommonDotNet
{
    public interface IToasterInterop
    {
    }

    public class ScreencastInfoDialog
    {
        public event EventHandler SignInClicked;
    }
}
