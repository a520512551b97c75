/*
 * Returns the virtual screen, the box spanning all monitors, as a WPF Rect in device-independent
 * units read from SystemParameters.
 */
namespace RecorderUI.Utilities
{
    using System.Windows;

    public class VirtualScreenWrapper : IVirtualScreen
    {
        public Rect GetRect()
        {
            return new Rect(
                SystemParameters.VirtualScreenLeft,
                SystemParameters.VirtualScreenTop,
                SystemParameters.VirtualScreenWidth,
                SystemParameters.VirtualScreenHeight);
        }
    }
}
