using System;
using SnagitCommon.CloudUploader.Interop;
using SnagitCommonDotNet;
using SnagitCommonDotNet.Utilities;
using SnagitCommonInterop;
using Xunit;

namespace StdNative.Tests
{
    public unsafe class CallbackTests
    {
        [Fact]
        public void SignInClickReachesTheNativeSinkUntilTheProxyIsDetached()
        {
            var dialog = new ScreencastInfoDialog();
            int clicks = 0;
            var sink = (CScreencastInfoDialog*)Module1.@new(96);
            Module1.ConstructScreencastInfoDialog(sink, dialog, () => clicks++);

            dialog.SignIn();
            Assert.Equal(1, clicks);
            Assert.Same(dialog, Module1.GetDialogFromHandle((MsclrSupport.GcHandleWrapper*)((byte*)sink + Module1.SinkTargetOffset)));

            Module1.GetDelegateProxyFromHandle((gw*)((byte*)sink + Module1.SinkProxyOffset)).detach();
            Assert.Throws<ArgumentNullException>(() => dialog.SignIn());
        }

        [Fact]
        public void MessageBoxButtonReachesTheNativeHandler()
        {
            var native = Module1.CreateNativeMessageBox();
            (string Text, int Index) selected = default;
            Module1.SetButtonSelectedHandler(native, (text, index) => selected = (text, index));

            Module1.GetMessageBox((MsclrSupport.NativeBridge*)((byte*)native + Module1.SinkTargetOffset)).SelectButton("Retry", 2);

            Assert.Equal(("Retry", 2), selected);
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
