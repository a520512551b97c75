/*
 * Describes what a resizable element must expose for mouse resizing: size limits, aspect-ratio and
 * snapping flags, its current rectangle, cursor and mouse capture, and drag start and end
 * notifications.
 */
using System.Windows;
using System.Windows.Input;

namespace RecorderUI.Behaviors
{
	public interface IResizeElementBehavior
	{
		int MinHeight { get; }

		int MinWidth { get; }

		int MaxHeight { get; }

		int MaxWidth { get; }

		/// <summary>
		/// Width of the edge band, in the element's coordinate units, where a press resizes instead
		/// of moving.
		/// </summary>
		int ResizeMargin { get; }

		bool SnapToEvenDimensions { get; }

		bool IsResizing { get; set; }

		Rect ElementPosition { get; set; }

		Cursor CursorOverride { get; set; }

		bool Force1X1Ratio { get; }

		bool Force16X9Ratio { get; }

		bool Force4X3Ratio { get; }

		bool EnableScalingRestriction { get; }

		Point GetMousePostion();

		void CaptureMouse();

		void ReleaseMouseCapture();

		void FireDragStarted();

		void FireDragCompleted(Rect rect);
	}
}
