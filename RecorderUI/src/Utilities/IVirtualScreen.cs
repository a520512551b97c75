/*
 * Supplies the virtual screen's extent as a single WPF Rect.
 */
using System.Windows;

namespace RecorderUI.Utilities
{
	public interface IVirtualScreen
	{
		Rect GetRect();
	}
}
