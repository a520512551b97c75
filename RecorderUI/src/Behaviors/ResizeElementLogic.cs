/*
 * Turns mouse down, move, up and leave events into cursor changes, moves and resizes of an
 * element's rectangle, reading and writing all state through an IResizeElementBehavior. MouseDown
 * records the start point, the start rectangle and which zone was hit, and that zone sets the
 * mode. MouseMove then either only updates the cursor, when no drag is active, or builds a new
 * rectangle from the start state and the current mouse position. MouseUp clears the mode and
 * reports the final rectangle. Every new rectangle goes through
 * ScreenBoundsHelper.FitInsideVirtualScreenPixels before it is stored.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RecorderUI.Utilities;
using WPFCommonControls;

namespace RecorderUI.Behaviors
{
	public class ResizeElementLogic
	{
		private readonly IResizeElementBehavior _behavior;

		private readonly ScreenBoundsHelper _screenBounds;

		private Point _mouseStartPosition;

		private Rect _startResizeRect;

		/// <summary>
		/// None means no drag is active, Center means a move, and any other value is the edge or
		/// corner being dragged.
		/// </summary>
		private Direction _resizeDirection;

		/// <summary>
		/// Reference sizes for the scaling restriction: each side must stay at least as large as
		/// the other side scaled by 64/1920 or 64/1080.
		/// </summary>
		private Size _maxScaledDimensions;

		private Size _minScaledDimensions;

		public ResizeElementLogic(IResizeElementBehavior behavior, ScreenBoundsHelper screenBoundsHelper)
		{

			_startResizeRect = Rect.Empty;
			_resizeDirection = Direction.None;
			_maxScaledDimensions = new Size(1920.0, 1080.0);
			_minScaledDimensions = new Size(64.0, 64.0);

			_behavior = behavior;
			_screenBounds = screenBoundsHelper;
		}

		public void MouseDown()
		{
			_mouseStartPosition = _behavior.GetMousePostion();
			_startResizeRect = _behavior.ElementPosition;
			_resizeDirection = GetResizeDirection(_mouseStartPosition, _startResizeRect);
			// A press in the middle zone moves the element, so IsResizing stays false for it.
			_behavior.IsResizing = (_resizeDirection != Direction.Center);
			_behavior.CaptureMouse();

			_behavior.FireDragStarted();
		}

		public void MouseUp()
		{
			_behavior.CursorOverride = null;
			_resizeDirection = Direction.None;
			_behavior.IsResizing = false;

			_behavior.ReleaseMouseCapture();

			_behavior.FireDragCompleted(_behavior.ElementPosition);
		}

		public void MouseLeave()
		{
			_behavior.CursorOverride = null;
		}

		public void MouseMove()
		{
			Point mousePostion = _behavior.GetMousePostion();
			Rect elementPosition = _behavior.ElementPosition;

			if (_resizeDirection == Direction.None)
			{
				UpdateCursor(mousePostion, elementPosition);
			}
			else
			{
				// The delta is measured from the press point, not from the previous move, so each
				// move recomputes from the start rectangle and no rounding error builds up.
				Vector mouseMovementDelta = mousePostion - _mouseStartPosition;
				if (_resizeDirection == Direction.Center)
				{
					Rect absoluteRecordingAreaNew = new Rect(_startResizeRect.TopLeft + mouseMovementDelta, new Size(_startResizeRect.Width, _startResizeRect.Height));
					_behavior.ElementPosition = _screenBounds.FitInsideVirtualScreenPixels(absoluteRecordingAreaNew);
				}
				else
				{
					// The edge or corner opposite the dragged one stays fixed. Dragging UpLeft
					// pins BottomRight, while Right, Down and DownRight fall to the default and
					// pin TopLeft.
					Point fixedPinnedPoint;
					switch (_resizeDirection)
					{
						case Direction.UpLeft:
							fixedPinnedPoint = _startResizeRect.BottomRight;
							break;
						case Direction.Left:
						case Direction.DownLeft:
							fixedPinnedPoint = _startResizeRect.TopRight;
							break;
						case Direction.Up:
						case Direction.UpRight:
							fixedPinnedPoint = _startResizeRect.BottomLeft;
							break;
						default:
							fixedPinnedPoint = _startResizeRect.TopLeft;
							break;
					}
					double? aspectRatio = null;
					if (_behavior.Force4X3Ratio)
					{
						aspectRatio = 1.3333333333333333;
					}
					else if (_behavior.Force1X1Ratio)
					{
						aspectRatio = 1.0;
					}
					else if (_behavior.Force16X9Ratio)
					{
						aspectRatio = 1.7777777777777777;
					}
					// Sizes are distances from the pinned point to the mouse, so dragging past the
					// pinned point flips the rectangle instead of giving a negative size.
					double widthNew = Math.Abs(fixedPinnedPoint.X - mousePostion.X);
					double heightNew = Math.Abs(fixedPinnedPoint.Y - mousePostion.Y);
					// An edge drag changes one axis only; the other keeps its start size, or
					// follows the ratio when one is forced.
					if (_resizeDirection == Direction.Up || _resizeDirection == Direction.Down)
					{
						widthNew = ((!aspectRatio.HasValue) ? _startResizeRect.Width : (heightNew * aspectRatio.Value));
					}
					else if (_resizeDirection == Direction.Left || _resizeDirection == Direction.Right)
					{
						heightNew = ((!aspectRatio.HasValue) ? _startResizeRect.Height : (widthNew / aspectRatio.Value));
					}
					else if (aspectRatio.HasValue)
					{
						// A corner drag with a forced ratio keeps the larger size the mouse
						// implies. For example, at 16:9 with width 320 and height 100, 3.2 > 1.78,
						// so the height becomes 180.
						if (Math.Abs(widthNew / heightNew) > aspectRatio.Value)
						{
							heightNew = widthNew / aspectRatio.Value;
						}
						else
						{
							widthNew = heightNew * aspectRatio.Value;
						}
					}
					// The limits are applied after the ratio, so clamping can break the forced
					// ratio.
					widthNew = Math.Max(Math.Min(widthNew, _behavior.MaxWidth), _behavior.MinWidth);
					heightNew = Math.Max(Math.Min(heightNew, _behavior.MaxHeight), _behavior.MinHeight);
					if (_behavior.EnableScalingRestriction)
					{
						// For example, a width of 1000 gives 1000/1920*64 + 0.5 = 33.83, so the
						// height must be at least 34.
						heightNew = Math.Max(heightNew, Math.Round(widthNew / _maxScaledDimensions.Width * _minScaledDimensions.Height + 0.5));
						widthNew = Math.Max(widthNew, Math.Round(heightNew / _maxScaledDimensions.Height * _minScaledDimensions.Width + 0.5));
					}
					if (_behavior.SnapToEvenDimensions)
					{
						// The result is always even. For example, a width of 101 gives Round(0.5 +
						// 50.5) * 2 = 102.
						widthNew = Math.Round(0.5 + widthNew / 2.0) * 2.0;
						heightNew = Math.Round(0.5 + heightNew / 2.0) * 2.0;
					}
					// Start from the old corner so the unchanged axis of an edge drag stays put.
					// On a dragged axis the rectangle extends from the pinned point toward the
					// mouse: pinned X 500, mouse X 300 and width 200 give newX 300.
					double newX = _startResizeRect.Left;
					double newY = _startResizeRect.Top;
					if (_resizeDirection != Direction.Up && _resizeDirection != Direction.Down)
					{
						newX = ((!(mousePostion.X < fixedPinnedPoint.X)) ? fixedPinnedPoint.X : (fixedPinnedPoint.X - widthNew));
					}
					if (_resizeDirection != Direction.Left && _resizeDirection != Direction.Right)
					{
						newY = ((!(mousePostion.Y < fixedPinnedPoint.Y)) ? fixedPinnedPoint.Y : (fixedPinnedPoint.Y - heightNew));
					}
					Rect absoluteRecordingAreaNew = new Rect(newX, newY, widthNew, heightNew);
					_behavior.ElementPosition = _screenBounds.FitInsideVirtualScreenPixels(absoluteRecordingAreaNew);
				}
			}
		}

		/// <summary>
		/// Hover feedback only. No case is needed for None, because GetResizeDirection never
		/// returns it.
		/// </summary>
		private void UpdateCursor(Point mousePostion, Rect rectangle)
		{
			switch (GetResizeDirection(mousePostion, rectangle))
			{
				case Direction.Left:
				case Direction.Right:
					_behavior.CursorOverride = Cursors.SizeWE;
					break;
				case Direction.Down:
				case Direction.Up:
					_behavior.CursorOverride = Cursors.SizeNS;
					break;
				case Direction.Center:
					_behavior.CursorOverride = Cursors.SizeAll;
					break;
				case Direction.DownRight:
				case Direction.UpLeft:
					_behavior.CursorOverride = Cursors.SizeNWSE;
					break;
				case Direction.DownLeft:
				case Direction.UpRight:
					_behavior.CursorOverride = Cursors.SizeNESW;
					break;
			}
		}

		/// <summary>
		/// Corners are tested before edges, and the middle gets Center.
		/// </summary>
		private Direction GetResizeDirection(Point absoluteMousePosition, Rect rectangle)
		{
			Point relMousePos = new Point(absoluteMousePosition.X - rectangle.Left, absoluteMousePosition.Y - rectangle.Top);
			// The margin is capped at half the size so opposite bands never overlap. For example,
			// margin 10 on a width of 12 becomes 6.
			double marginHor = Math.Min(_behavior.ResizeMargin, rectangle.Width / 2.0);
			double marginVer = Math.Min(_behavior.ResizeMargin, rectangle.Height / 2.0);
			if (relMousePos.X < marginHor)
			{
				if (relMousePos.Y < marginVer)
				{
					return Direction.UpLeft;
				}
				if (relMousePos.Y > rectangle.Height - marginVer)
				{
					return Direction.DownLeft;
				}
				return Direction.Left;
			}
			if (relMousePos.X > rectangle.Width - marginHor)
			{
				if (relMousePos.Y < marginVer)
				{
					return Direction.UpRight;
				}
				if (relMousePos.Y > rectangle.Height - marginVer)
				{
					return Direction.DownRight;
				}
				return Direction.Right;
			}
			if (relMousePos.Y < marginVer)
			{
				return Direction.Up;
			}
			if (relMousePos.Y > rectangle.Height - marginVer)
			{
				return Direction.Down;
			}
			return Direction.Center;
		}
	}
}
