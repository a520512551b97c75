/*
 * Finds the shell taskbar window, asks the shell for its edge and screen rectangle through
 * SHAppBarMessage, and turns them into a point beside the taskbar for a flyout. The constructor
 * runs the native query once, so Position and Bounds describe the taskbar as it was when the
 * object was built.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MeldaLia
{
	public enum TaskbarPosition
	{
		Unknown = -1,
		Left,
		Top,
		Right,
		Bottom
	}

	/// <summary>
	/// The field order and sequential layout must match the native record the shell reads, because
	/// it is passed by reference to SHAppBarMessage.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct Appbardata
	{
		public UInt32 cbSize;
		public IntPtr hWnd;
		public UInt32 uCallbackMessage;
		public Abe uEdge;
		public Rect rc;
		public Int32 lParam;
	}

	internal struct Rect
	{
		public int left, top, right, bottom;
	}

	internal enum Abm : uint
	{
		New = 0x00000000,
		Remove = 0x00000001,
		QueryPos = 0x00000002,
		SetPos = 0x00000003,
		GetState = 0x00000004,
		GetTaskbarPos = 0x00000005,
		Activate = 0x00000006,
		GetAutoHideBar = 0x00000007,
		SetAutoHideBar = 0x00000008,
		WindowPosChanged = 0x00000009,
		SetState = 0x0000000A,
	}

	internal enum Abe : uint
	{
		Left = 0,
		Top,
		Right,
		Bottom
	}

	[System.Diagnostics.DebuggerNonUserCode]
	internal static class User32
	{
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);
	}

	[System.Diagnostics.DebuggerNonUserCode]
	internal static class Shell32
	{
		[DllImport("shell32.dll", SetLastError = true)]
		public static extern IntPtr SHAppBarMessage(Abm dwMessage, [In] ref Appbardata pData);
	}

	[System.Diagnostics.DebuggerNonUserCode]
	public sealed class Taskbar
	{
		private const string _className = "Shell_TrayWnd";

		public IntPtr TaskbarHandle;
		public Rectangle Bounds { get; set; }
		public TaskbarPosition Position { get; set; }

		public Taskbar()
		{
			this.TaskbarHandle = User32.FindWindow(Taskbar._className, null);

			var appbardata = new Appbardata
			{
				cbSize = (uint)Marshal.SizeOf(typeof(Appbardata)),
				hWnd = this.TaskbarHandle
			};

			// A zero return means the query failed, and the constructor throws rather than leave
			// Position and Bounds unset.
			if (Shell32.SHAppBarMessage(Abm.GetTaskbarPos, ref appbardata) == IntPtr.Zero)
			{
				throw new InvalidOperationException();
			}

			// Abe Left..Bottom are 0..3, which match TaskbarPosition Left..Bottom after
			// Unknown=-1, so the cast keeps the same edge.
			this.Position = (TaskbarPosition)appbardata.uEdge;
			this.Bounds = Rectangle.FromLTRB(appbardata.rc.left, appbardata.rc.top, appbardata.rc.right, appbardata.rc.bottom);
		}

		public Point GetFlyOutPosition()
		{
			var x = 0;
			var y = 0;

			switch (this.Position)
			{
				case TaskbarPosition.Bottom:
					y = this.Bounds.Top;
					// The divisor cancels to 1/0.0028, so x is Left+Right minus 357 when that sum
					// is nonzero; for Left 0 and Right 1920, x is 1563.
					x = this.Bounds.Left + this.Bounds.Right - (int)((this.Bounds.Left + this.Bounds.Right) / ((this.Bounds.Left + this.Bounds.Right) * 0.0028));
					break;
				case TaskbarPosition.Top:
					y = this.Bounds.Bottom;
					x = this.Bounds.Left + this.Bounds.Right - (int)((this.Bounds.Left + this.Bounds.Right) / ((this.Bounds.Left + this.Bounds.Right) * 0.0028));
					break;
				case TaskbarPosition.Right:
					// Here the divisor cancels to 1/0.0048, so y is Top+Bottom minus 208; for Top
					// 0 and Bottom 1080, y is 872.
					y = this.Bounds.Top + this.Bounds.Bottom - (int)((this.Bounds.Top + this.Bounds.Bottom) / ((this.Bounds.Top + this.Bounds.Bottom) * 0.0048));
					x = this.Bounds.Left;
					break;
				case TaskbarPosition.Left:
					y = this.Bounds.Top + this.Bounds.Bottom - (int)((this.Bounds.Top + this.Bounds.Bottom) / ((this.Bounds.Top + this.Bounds.Bottom) * 0.0048));
					x = this.Bounds.Right;
					break;
			}

			return new Point(x, y);
		}
	}
}
