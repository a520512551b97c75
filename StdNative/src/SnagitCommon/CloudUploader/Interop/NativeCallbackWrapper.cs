/*
 * Holds four native callback holders handed over at construction and releases them on disposal.
 * Dispose() runs Dispose(true), which calls DestructNativeCallback. For each non-null pointer,
 * that method runs the matching native destroy routine, frees the memory and nulls the field, so a
 * repeated Dispose skips what is already gone. ExecuteCallback invokes only the no-argument holder
 * and does nothing once it has been released.
 */
namespace SnagitCommon.CloudUploader.Interop
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;

    public class NativeCallbackWrapper : IDisposable
    {
        private unsafe StdNative.NativeCallbackVoidWstring* _nativeCallbackVoidWstring;
        private unsafe StdNative.NativeCallbackVoidWstringWstring* _nativeCallbackVoidWstringWstring;
        /// <summary>
        /// Stored as NativeBlock and NativeBlock2 but cast to holder types when destroyed or
        /// invoked, so each pointer must point at the holder type its destroy call expects.
        /// </summary>
        private unsafe StdNative.NativeBlock* _nativeCallbackVoidWstringInt;
        private unsafe StdNative.NativeBlock2* _nativeCallbackVoidVoid;

        // The native side hands on its callbacks; the wrapper owns them from here on.
        public unsafe NativeCallbackWrapper(StdNative.NativeBlock2* nativeCallbackVoidVoid, StdNative.NativeCallbackVoidWstring* nativeCallbackVoidWstring, StdNative.NativeCallbackVoidWstringWstring* nativeCallbackVoidWstringWstring, StdNative.NativeBlock* nativeCallbackVoidWstringInt)
        {
            this._nativeCallbackVoidVoid = nativeCallbackVoidVoid;
            this._nativeCallbackVoidWstring = nativeCallbackVoidWstring;
            this._nativeCallbackVoidWstringWstring = nativeCallbackVoidWstringWstring;
            this._nativeCallbackVoidWstringInt = nativeCallbackVoidWstringInt;
        }

        #region Private Methods
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            // Both branches release the native holders, so the flag does not change what is freed.
            if (disposing)
            {
                // Call destructor
                this.DestructNativeCallback();
            }
            else
            {
                // Call destructor
                this.DestructNativeCallback();
            }
        }

        private unsafe void DestructNativeCallback()
        {
            StdNative.NativeBlock2* nativeCallbackVoidVoidWrapped = this._nativeCallbackVoidVoid;

            // A null pointer, whether passed in or cleared by an earlier call, is skipped, so
            // running this twice frees nothing twice.
            if (nativeCallbackVoidVoidWrapped != null)
            {
                // Need to delete native callback wrapper and any native delegates they manage
                Module1.DestroyNativeCallbackVoidVoidHolder((StdNative.NativeCallbackVoidVoidHolder*)nativeCallbackVoidVoidWrapped);
                // The destroy routine runs before the memory is freed, because it still needs the
                // holder. Each of the four frees passes the same size, 64.
                Module1.@delete(nativeCallbackVoidVoidWrapped, 64ul);
                // Clearing the field keeps ExecuteCallback and later disposal from touching the
                // freed holder.
                this._nativeCallbackVoidVoid = null;
            }

            StdNative.NativeCallbackVoidWstring* nativeCallbackVoidWstringWrapped = this._nativeCallbackVoidWstring;

            if (nativeCallbackVoidWstringWrapped != null)
            {
                // Need to delete native callback wrapper and any native delegates they manage
                Module1.DestroyNativeCallbackVoidWstringHolder((StdNative.NativeCallbackVoidWstringHolder*)nativeCallbackVoidWstringWrapped);
                Module1.@delete(nativeCallbackVoidWstringWrapped, 64ul);
                this._nativeCallbackVoidWstring = null;
            }

            StdNative.NativeCallbackVoidWstringWstring* nativeCallbackVoidWstringWstringWrapped = this._nativeCallbackVoidWstringWstring;

            if (nativeCallbackVoidWstringWstringWrapped != null)
            {
                // Need to delete native callback wrapper and any native delegates they manage
                Module1.DestroyNativeCallbackWstringWstringHolder((StdNative.NativeCallbackWstringWstringHolder*)nativeCallbackVoidWstringWstringWrapped);
                Module1.@delete(nativeCallbackVoidWstringWstringWrapped, 64ul);
                this._nativeCallbackVoidWstringWstring = null;
            }

            StdNative.NativeBlock* nativeCallbackVoidWstringIntWrapped = this._nativeCallbackVoidWstringInt;

            if (nativeCallbackVoidWstringIntWrapped != null)
            {
                // Need to delete native callback wrapper and any native delegates they manage
                Module1.DestroyNativeCallbackWstringInt((StdNative.NativeCallbackWstringInt*)nativeCallbackVoidWstringIntWrapped);
                Module1.@delete(nativeCallbackVoidWstringIntWrapped, 64ul);
                this._nativeCallbackVoidWstringInt = null;
            }
        }
        #endregion //Private Methods

        #region Public Methods
        public void Dispose()
        {
            this.Dispose(true);
            // Tells the runtime not to finalize this object, since its native holders are already
            // released.
            System.GC.SuppressFinalize(this);
        }
        #endregion //Public Methods

        #region Cpp Only
        public unsafe void ExecuteCallback()
        {
            StdNative.NativeBlock2* nativeCallbackVoidVoid = this._nativeCallbackVoidVoid;
            // Copied to a local and checked so that a disposed wrapper, or one built with a null
            // holder, returns without calling native code.
            if (nativeCallbackVoidVoid != null)
            {
                Module1.InvokeNativeCallbackVoidVoidHolder((StdNative.NativeCallbackVoidVoidHolder*)nativeCallbackVoidVoid);
            }
        }
        #endregion //#Cpp Only
    }
}
