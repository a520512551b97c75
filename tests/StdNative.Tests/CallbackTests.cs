/*
 * Drives the native interop layer through Module1. Native sinks are allocated with Module1.@new
 * and constructed in place around managed objects. Each test then raises a managed event by
 * reading its private backing delegate through reflection and invoking it. The tests check that an
 * event reaches the native callback, that a callback wrapper runs once before Dispose, and that a
 * managed wrapper can be disposed twice.
 */
using System;
using System.Reflection;
using SnagitCommon.CloudUploader.Interop;
using SnagitCommonDotNet;
using SnagitCommonDotNet.Utilities;
using SnagitCommonInterop;
using Xunit;

namespace StdNative.Tests
{
    public unsafe class CallbackTests
    {
        // the .NET object raises its event, as it does when the user clicks
        private static T Handlers<T>(object source, string name) => (T)source.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(source);

        [Fact]
        public void SignInClickReachesTheNativeSinkUntilTheProxyIsDetached()
        {
            var dialog = new ScreencastInfoDialog();
            int clicks = 0;
            // The sink is raw native memory, and ConstructScreencastInfoDialog fills it in place.
            var sink = (CScreencastInfoDialog*)Module1.@new(96);
            Module1.ConstructScreencastInfoDialog(sink, dialog, () => clicks++);

            Handlers<EventHandler>(dialog, "SignInClicked")(dialog, EventArgs.Empty);
            Assert.Equal(1, clicks);
            // The GC handle at SinkTargetOffset inside the sink points back to the same managed
            // dialog.
            Assert.Same(dialog, Module1.GetDialogFromHandle((MsclrSupport.GcHandleWrapper*)((byte*)sink + Module1.SinkTargetOffset)));

            // The proxy is reached through the handle at SinkProxyOffset. Detaching it is the step
            // the test name says ends the forwarding of clicks.
            Module1.GetDelegateProxyFromHandle((gw*)((byte*)sink + Module1.SinkProxyOffset)).detach();
            Assert.Throws<ArgumentNullException>(() => Handlers<EventHandler>(dialog, "SignInClicked")(dialog, EventArgs.Empty));
        }

        [Fact]
        public void MessageBoxButtonReachesTheNativeHandler()
        {
            var native = Module1.CreateNativeMessageBox();
            VersatileCustomMessageBoxEventArgs selected = null;
            Module1.SetButtonSelectedHandler(native, e => selected = e);

            // The managed message box is found through the bridge stored at SinkTargetOffset in
            // the native object.
            var messageBox = Module1.GetMessageBox((MsclrSupport.NativeBridge*)((byte*)native + Module1.SinkTargetOffset));
            var args = new VersatileCustomMessageBoxEventArgs();
            Handlers<EventHandler<VersatileCustomMessageBoxEventArgs>>(messageBox, "ButtonSelected")(messageBox, args);

            // The handler receives the very args instance the event was raised with.
            Assert.Same(args, selected);
        }

        [Fact]
        public void CallbackWrapperRunsItsCallbackAndFreesItOnDispose()
        {
            int calls = 0;
            var holder = (NativeBlock2*)Module1.@new(64);
            Module1.ConstructCallback(holder, new Action(() => calls++));
            var wrapper = new NativeCallbackWrapper(holder, null, null, null);

            wrapper.ExecuteCallback();
            wrapper.Dispose();
            // A call after Dispose must not run the callback, so calls stays at 1.
            wrapper.ExecuteCallback();

            Assert.Equal(1, calls);
        }

        [Fact]
        public void ManagedWrapperReleasesItsNativeInterfaceOnce()
        {
            void* native = Module1.CreateNativeInterface();
            var wrapper = new ManagedRedirectWrapper((GeneratedClasses.IRedirect*)native);

            wrapper.Dispose();
            wrapper.Dispose();

            Assert.Equal(0L, ((long*)native)[1]);
        }
    }
}
