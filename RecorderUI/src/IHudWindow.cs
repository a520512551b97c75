/*
 * Abstracts a heads-up window that is shown with a selection rectangle view model and an optional
 * owner. It can offer a mini HUD with its own data context, take a custom position, and be
 * minimized. It reports closing, minimize, restore and activation events.
 */
using System;
using System.ComponentModel;
using System.Windows;
using WPFCommonControls.ViewModels;

namespace RecorderUI
{
	public interface IHudWindow
	{
		Window Owner { get; set; }

		ResourceDictionary CustomResources { get; set; }

		object DataContext { get; set; }

		object MiniHudDataContext { get; set; }

		bool IsMiniHudAvailable { get; set; }

		bool IsMiniHudActive { get; }

		bool IsEnabled { get; set; }

		Point? CustomPosition { get; set; }

		string WindowTitle { get; set; }

		bool IsMinimized { get; set; }

		void Show(RectangleViewModel selectionRectViewModel, Window owner = null);

		void Hide();

		void Close();

		Window GetWindow();

		event CancelEventHandler Closing;

		event EventHandler Minimized;

		event EventHandler Unminimized;

		event EventHandler Activated;
	}
}
