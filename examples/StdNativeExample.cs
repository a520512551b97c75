using System;
using System.Reflection;
using SnagitCommon.CloudUploader.Interop;
using SnagitCommonDotNet.ProgramOutput;
using SnagitCommonDotNet.Utilities;

namespace Examples
{
	/// <summary>Does the native host's part for 016: hands settings to native code and back, lets a .NET
	/// message box reach a native handler, and runs a native callback through its managed wrapper.</summary>
	public static unsafe class StdNativeExample
	{
		public static int Run(string[] args)
		{
			var settings = new ProgramOutputSettings { OutputId = args.Length > 0 ? args[0] : "out.clipboard", DisplayName = args.Length > 1 ? args[1] : "Clipboard", Enabled = true };
			var native = Module1.ToNativeProgramOutputSettings(settings);
			Console.WriteLine("native OutputId: " + Module1.ReadAtlStringObject(&native->OutputId) + ", DisplayName: " + Module1.ReadAtlStringObject(&native->DisplayName));
			var back = Module1.ToManagedProgramOutputSettings(native);
			Module1.DestroyProgramOutputSettings(native, 1);
			Console.WriteLine("managed again: " + back.OutputId + ", " + back.DisplayName + ", enabled " + back.Enabled);

			var messageBox = Module1.CreateNativeMessageBox();
			Module1.SetButtonSelectedHandler(messageBox, e => Console.WriteLine("native handler got the button event"));
			// the user's click: the .NET message box raises ButtonSelected
			var box = Module1.GetMessageBox((MsclrSupport.NativeBridge*)((byte*)messageBox + Module1.SinkTargetOffset));
			var buttonSelected = (EventHandler<VersatileCustomMessageBoxEventArgs>)typeof(VersatileCustomMessageBox).GetField("ButtonSelected", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
			buttonSelected(box, new VersatileCustomMessageBoxEventArgs());

			var callback = (StdNative.NativeBlock2*)Module1.@new(64);
			Module1.ConstructCallback(callback, new Action(() => Console.WriteLine("native callback ran")));
			using (var wrapper = new NativeCallbackWrapper(callback, null, null, null))
			{
				wrapper.ExecuteCallback();
			}
			return 0;
		}
	}
}
