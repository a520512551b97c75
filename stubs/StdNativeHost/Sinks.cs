// Stand-in for the native editor host of StdNative (not rebuilt): the native sinks of the .NET
// events. A sink object is {vtable, gcroot of the .NET object, gcroot of its delegate proxy, the
// std::function of the native handler}; the proxy's callback lands in the *_marshal function, which
// calls that handler.
using System;
using MsclrSupport;
using SnagitCommonDotNet;
using SnagitCommonDotNet.Utilities;
using SnagitCommonInterop;

internal unsafe partial class Module1
{
    internal const int SinkTargetOffset = 8, SinkProxyOffset = 16, SinkHandlerOffset = 24;

    internal static CScreencastInfoDialog* ConstructScreencastInfoDialog(CScreencastInfoDialog* self, ScreencastInfoDialog dialog, Action signInClicked)
    {
        byte* sink = (byte*)Construct(self);
        AllocateDialogHandleInto((gv*)(sink + SinkTargetOffset), dialog);
        var proxy = new CScreencastInfoDialog.delegate_proxy_type(self);
        SetDelegateProxyTarget(AllocateNullDelegateHandle((gw*)(sink + SinkProxyOffset)), proxy);
        ConstructCallback(sink + SinkHandlerOffset, signInClicked);
        dialog.SignInClicked += proxy.SignInClickedCB;
        return self;
    }

    internal static void SnagitCommonInterop_SignInClickedCB_marshal(CScreencastInfoDialog* self, object sender, EventArgs e)
    {
        InvokeNativeCallbackVoidVoidHolder((StdNative.NativeCallbackVoidVoidHolder*)((byte*)self + SinkHandlerOffset));
    }

    internal static CVersatileCustomMessageBox* ConstructVersatileCustomMessageBox(CVersatileCustomMessageBox* self)
    {
        byte* sink = (byte*)Construct(self);
        var messageBox = new VersatileCustomMessageBox();
        AllocateMessageBoxHandleAt((MessageBoxHandleRoot*)(sink + SinkTargetOffset), messageBox);
        var proxy = new CVersatileCustomMessageBox.delegate_proxy_type(self);
        SetMessageBoxProxy(AllocateMessageBoxProxy((MessageBoxProxyRoot*)(sink + SinkProxyOffset)), proxy);
        messageBox.ButtonSelected += proxy.ButtonSelectedCB;
        return self;
    }

    // the host hands its handler of the selected button to the message box
    internal static void SetButtonSelectedHandler(IVersatileCustomMessageBox* self, Action<VersatileCustomMessageBoxEventArgs> handler)
    {
        DestroyCallback((byte*)self + SinkHandlerOffset);
        ConstructCallback((byte*)self + SinkHandlerOffset, handler);
    }

    internal static void SnagitCommonInterop_ButtonSelectedCB_marshal(CVersatileCustomMessageBox* self, object sender, VersatileCustomMessageBoxEventArgs e)
    {
        var handler = (Action<VersatileCustomMessageBoxEventArgs>)CallbackOf((byte*)self + SinkHandlerOffset);
        if (handler != null)
        {
            handler(e);
        }
    }
}
