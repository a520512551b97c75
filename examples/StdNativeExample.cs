using System;
using SnagitCommon.CloudUploader.Interop;
using SnagitCommonDotNet.ProgramOutput;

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
			Module1.SetButtonSelectedHandler(messageBox, (text, index) => Console.WriteLine("native handler got button '" + text + "' (" + index + ")"));
			Module1.GetMessageBox((MsclrSupport.NativeBridge*)((byte*)messageBox + Module1.SinkTargetOffset)).SelectButton("OK", 0);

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
