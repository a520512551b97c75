/*
 * Links managed code to native objects and native memory. Fixed-size value types stand in for
 * native objects and pass their pointers to Module1 helpers to copy or destroy them. Nested
 * delegate_proxy_type classes forward managed event callbacks to a native target until that target
 * is detached. marshal_context holds string-marshalling nodes and frees them on Dispose. The
 * wrapper classes hold a native controller pointer and release it through ReleaseInterface on both
 * Dispose and finalization. ModuleUninitializer stores EventHandlers under a lock and runs them
 * when the application domain unloads or the process exits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

namespace StdNative
{
    /// <summary>
    /// Size = 64 reserves 64 bytes although only one long is declared, so the rest is opaque native
    /// storage that managed code must not read or reinterpret.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [UnsafeValueType]
    [NativeCppClass]
    public struct NativeBlock2
    {
        private long _storage;

        /// <summary>
        /// The block pointer is reinterpreted as NativeCallbackVoidVoidHolder*, so callers must
        /// pass storage that really holds that object and must not use the block after this call.
        /// </summary>
        [SpecialName]
        public static unsafe void ReleaseNative(NativeBlock2* block)
        {
            Module1.DestroyNativeCallbackVoidVoidHolder((NativeCallbackVoidVoidHolder*)block);
        }
    }

    /// <summary>
    /// Same opaque-storage layout as NativeBlock2, sized at 16 bytes; the contents are only touched
    /// through the Module1 helpers below.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct exception_ptr
    {
        private long _storage;

        /// <summary>
        /// Argument order matters: target comes first and source second, so swapping them would
        /// overwrite the source slot.
        /// </summary>
        [SpecialName]
        public static unsafe void CopyFrom(exception_ptr* target, exception_ptr* source)
        {
            Module1.__ExceptionPtrCopy(target, source);
        }

        /// <summary>
        /// Passes the slot to the native destroy helper and does nothing else on the managed side.
        /// </summary>
        [SpecialName]
        public static unsafe void Destroy(exception_ptr* target)
        {
            Module1.__ExceptionPtrDestroy(target);
        }
    }
}

namespace SnagitCommonInterop
{
    [StructLayout(LayoutKind.Sequential, Size = 96)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct CScreencastInfoDialog
    {
        private long _storage;

        /// <summary>
        /// The proxy holds a raw pointer to its native owner rather than a GC reference, so the
        /// native side must call detach before that owner goes away.
        /// </summary>
        public class delegate_proxy_type
        {
            /// <summary>
            /// Null means the proxy is detached; set by the constructor and cleared only by detach.
            /// </summary>
            private unsafe CScreencastInfoDialog* m_p_native_target;

            public unsafe delegate_proxy_type(CScreencastInfoDialog* pNativeTarget)
            {
                m_p_native_target = pNativeTarget;
            }

            public unsafe void detach()
            {
                m_p_native_target = null;
            }

            public unsafe void SignInClickedCB(object arg0, EventArgs arg1)
            {
                // The field is read into a local once, so the null check and the marshal call use
                // the same pointer value even if detach runs between them on another thread.
                CScreencastInfoDialog* pNativeTarget = m_p_native_target;
                // An event raised after detach throws at the event source instead of being
                // silently dropped.
                if (pNativeTarget == null)
                    throw new ArgumentNullException("Delegate call failed: Native sink was not attached or has already detached from the managed proxy (m_p_native_target == NULL). Hint: see if native sink was destructed or not constructed properly");

                // Both managed event arguments go to the native marshal helper unchanged, together
                // with the target pointer.
                Module1.SnagitCommonInterop_SignInClickedCB_marshal(pNativeTarget, arg0, arg1);
            }
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 96)]
    [NativeCppClass]
    [UnsafeValueType]
    internal struct CVersatileCustomMessageBox
    {
        private long _storage;

        /// <summary>
        /// Same attach, detach and forward pattern as the proxy in CScreencastInfoDialog, but
        /// carrying the button-selection event arguments.
        /// </summary>
        public class delegate_proxy_type
        {
            private unsafe CVersatileCustomMessageBox* m_p_native_target;

            public unsafe delegate_proxy_type(CVersatileCustomMessageBox* pNativeTarget)
            {
                m_p_native_target = pNativeTarget;
            }

            public unsafe void detach()
            {
                m_p_native_target = null;
            }

            public unsafe void ButtonSelectedCB(object arg0, SnagitCommonDotNet.Utilities.VersatileCustomMessageBoxEventArgs arg1)
            {
                // Same single read of the pointer as in SignInClickedCB, for the same reason.
                CVersatileCustomMessageBox* pNativeTarget = m_p_native_target;
                if (pNativeTarget == null)
                    throw new ArgumentNullException("Delegate call failed: Native sink was not attached or has already detached from the managed proxy (m_p_native_target == NULL). Hint: see if native sink was destructed or not constructed properly");

                Module1.SnagitCommonInterop_ButtonSelectedCB_marshal(pNativeTarget, arg0, arg1);
            }
        }
    }
}

namespace MsclrSupport.interop
{
    /// <summary>
    /// Common base of the string-marshalling nodes; the static flag below is declared once here and
    /// so is shared by every subclass.
    /// </summary>
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    }

    internal class marshal_context : IDisposable
    {
        /// <summary>
        /// Holds nodes of any type and is internal so other code in the assembly can append to it;
        /// nothing here removes entries.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        /// <summary>
        /// Nodes are disposed in the order they were added, from the front of the linked list to
        /// the back.
        /// </summary>
        private void _free_contexts()
        {
            // only IDisposable nodes are cleaned up
            foreach (object node in _clean_up_list)
            {
                IDisposable disposable = node as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released, so the nodes are freed only by an explicit
            // Dispose call.
            if (disposing)
            {
                _free_contexts();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer is suppressed to keep Dispose(false) from
            // running later.
            GC.SuppressFinalize(this);
        }
    }

    internal class NativeBufferHandle : context_node_base, IDisposable
    {
        /// <summary>
        /// Raw native buffer; both release paths hand this same pointer to FreeNativeMemory.
        /// </summary>
        private unsafe sbyte* _ptr;

        private unsafe void _free_internal()
        {
            Module1.FreeNativeMemory(_ptr);
        }

        private unsafe void _free_on_finalize()
        {
            Module1.FreeNativeMemory(_ptr);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _free_internal();
            }
            else
            {
                _free_on_finalize();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class UnicodeStringMarshaller : context_node_base, IDisposable
    {
        /// <summary>
        /// HGlobal block that backs the caller's char* pointer; IntPtr.Zero means there is nothing
        /// to free.
        /// </summary>
        private IntPtr _ip;

        /// <summary>
        /// Writes the new block's address into the caller's slot, and that pointer stays valid only
        /// until this object is disposed. For "ab" the block holds 'a', 'b' and a terminating 0 as
        /// UTF-16, six bytes in all. A null string yields IntPtr.Zero, so the caller receives a
        /// null pointer.
        /// </summary>
        public unsafe UnicodeStringMarshaller(char** _to_object, string _from_object)
        {
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        private void _free_internal()
        {
            _free_state();
        }

        private void _free_state()
        {
            // Covers the null-input case, in which StringToHGlobalUni allocated nothing.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _free_internal();
            }
            else
            {
                _free_state();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class BstrStringMarshaller : context_node_base, IDisposable
    {
        /// <summary>
        /// BSTR pointer returned by StringToBSTR; it points at the first character, just past the
        /// length prefix.
        /// </summary>
        private IntPtr _ip;

        /// <summary>
        /// Unlike the HGlobal variant, the caller receives a BSTR, so the native side must treat it
        /// as one.
        /// </summary>
        public unsafe BstrStringMarshaller(char** _to_object, string from)
        {
            _ip = Marshal.StringToBSTR(from);
            *_to_object = (char*)_ip.ToPointer();
        }

        private void _free_internal()
        {
            _free_state();
        }

        /// <summary>
        /// A BSTR must be released with FreeBSTR, which matches the allocator StringToBSTR used;
        /// FreeHGlobal would not match.
        /// </summary>
        private void _free_state()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeBSTR(_ip);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _free_internal();
            }
            else
            {
                _free_state();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

public partial class ManagedTrackerbirdControllerWrapper : SnagitCommonDotNet.Trackerbird.ITrackerbirdController, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Native controller owned by this wrapper; every release path below passes through
    /// ReleaseInterface.
    /// </summary>
    private unsafe StdNative.NativeTrackerbirdController* _interface;

    /// <summary>
    /// Finalizer-side release, which does the same work as an explicit release.
    /// </summary>
    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // Prevents the finalizer from releasing the interface a second time after an explicit
        // Dispose.
        GC.SuppressFinalize(this);
    }
}

public partial class ManagedProgramOutputManagerControllerWrapper : SnagitCommonDotNet.ProgramOutput.IProgramOutputManagerController, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Native controller pointer, released by the same Dispose and finalize pattern as the first
    /// wrapper.
    /// </summary>
    private unsafe StdNative.NativeProgramOutputManagerController* _interface;

    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class ManagedFeatureSwitchControllerWrapper : SnagitCommonDotNet.FeatureSwitch.IFeatureSwitchController, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Native controller slot, released through ReleaseInterface on Dispose and finalization alike.
    /// </summary>
    private unsafe StdNative.FeatureSwitchControllerSlot* _interface;

    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class ManagedIdentityControllerWrapper : SnagitCommonDotNet.FeatureSwitch.IIdentityController, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Same ownership rule: the wrapper releases this slot once, through ReleaseInterface.
    /// </summary>
    private unsafe StdNative.IdentityControllerSlot* _interface;

    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class ManagedAppUtilsControllerWrapper : SnagitCommonDotNet.Utilities.IAppUtilsController, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Native controller slot, released by the shared Dispose pattern used by each wrapper here.
    /// </summary>
    private unsafe StdNative.AppUtilsControllerSlot* _interface;

    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class ManagedIPCNotifyControllerWrapper : SnagitCommonDotNet.Utilities.IIPCNotifyController, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Native controller slot released through ReleaseInterface; SuppressFinalize keeps that to one
    /// call after Dispose.
    /// </summary>
    private unsafe StdNative.IPCNotifyControllerSlot* _interface;

    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class ManagedRedirectWrapper : SnagitCommonDotNet.Utilities.IRedirect, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Native redirect object owned by this wrapper and released the same way.
    /// </summary>
    private unsafe StdNative.NativeRedirect* _interface;

    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class ManagedOutputControllerWrapper : SnagitCommonDotNet.Outputs.IOutputController, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Native output controller, released through ReleaseInterface on either dispose path.
    /// </summary>
    private unsafe StdNative.NativeOutputController* _interface;

    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class ManagedImportControllerWrapper : SnagitCommonDotNet.Outputs.IImportController, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Native import controller slot, handled by the same release pattern.
    /// </summary>
    private unsafe StdNative.ImportControllerSlot* _interface;

    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class ManagedBuiltInOutputHandlerWrapper : SnagitCommonDotNet.Outputs.IBuiltInOutputHandler, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Native output handler slot, released once through ReleaseInterface.
    /// </summary>
    private unsafe StdNative.BuiltInOutputHandlerSlot* _interface;

    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public partial class ManagedAboutDialogControllerWrapper : SnagitCommonDotNet.About.IAboutDialogController, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Native dialog controller slot, released through ReleaseInterface like the others.
    /// </summary>
    private unsafe StdNative.AboutDialogControllerSlot* _interface;

    private void FinalizeInterface()
    {
        ReleaseInterface();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseInterface();
        }
        else
        {
            FinalizeInterface();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

namespace NativeRuntime
{
    /// <summary>
    /// Deriving from Stack makes enumeration last-in-first-out: handlers added as A then B run as B
    /// then A at unload.
    /// </summary>
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Guards both Push and the unload enumeration, because changing a Stack while it is
        /// enumerated makes the enumerator throw InvalidOperationException.
        /// </summary>
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            // Marks the following try/finally as a constrained region so that the finally block,
            // which releases the lock, is prepared in advance.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                // The ref overload sets lockTaken only once the lock is actually held, so finally
                // exits only a lock that was entered.
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler ahead of time so running it during unload does not first
                // need to be compiled.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock is created before the singleton, so it exists before any AddHandler call
            // can reach Monitor.Enter.
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // One delegate serves both events, so the same stack of handlers runs whether the
            // domain unloads or the process exits.
            EventHandler eh = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += eh;
            AppDomain.CurrentDomain.ProcessExit += eh;
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref lockTaken);
                // Handlers run while the lock is held. Because Monitor is reentrant, a handler
                // that calls AddHandler on this thread would Push during enumeration and make it
                // throw.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }

    /// <summary>
    /// Marked Serializable and given the serialization constructor so instances can be serialized,
    /// for example to cross an AppDomain boundary.
    /// </summary>
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        /// <summary>
        /// Deserialization constructor; it only rebuilds base Exception state, since the class adds
        /// no fields.
        /// </summary>
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}
