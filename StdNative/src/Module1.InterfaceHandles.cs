/*
 * Moves interface pointers and managed objects between native and managed code through raw memory
 * slots. Native interface pointers are read by treating the first eight bytes of a slot structure
 * as the pointer. Managed objects are kept alive by allocating a GCHandle and storing its integer
 * value in the first eight bytes of a holder, and the matching Get, Free and Has helpers turn that
 * value back into a GCHandle. Store or Write must run on a holder before Get, Has or Free use it,
 * and each Free writes zero back into the slot. Other helpers build strings from counted character
 * buffers, raise COM errors from failing HRESULTs, copy VARIANTs and manage a native buffer
 * address held in a marshal context.
 */
using GeneratedClasses;
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Each Pass*Pointer helper returns its first argument unchanged and never reads the second, so
    /// the result is exactly the pointer passed as self, including null.
    /// </summary>
    internal static unsafe IRegistryConfig* PassRegistryConfigPointer(IRegistryConfig* self, IRegistryConfig* other) => self;
    internal static unsafe IProgramOutputManagerController* PassProgramOutputManagerControllerPointer(IProgramOutputManagerController* self, IProgramOutputManagerController* other) => self;
    internal static unsafe IFeatureSwitchController* PassFeatureSwitchControllerPointer(IFeatureSwitchController* self, IFeatureSwitchController* other) => self;
    internal static unsafe IIdentityController* PassIdentityControllerPointer(IIdentityController* self, IIdentityController* other) => self;
    internal static unsafe IFeatureSwitch* PassFeatureSwitchPointer(IFeatureSwitch* self, IFeatureSwitch* other) => self;
    internal static unsafe IWindowUtil* PassWindowUtilPointer(IWindowUtil* self, IWindowUtil* other) => self;
    internal static unsafe IAppUtilsController* PassAppUtilsControllerPointer(IAppUtilsController* self, IAppUtilsController* other) => self;
    internal static unsafe IIPCNotifyController* PassIPCNotifyControllerPointer(IIPCNotifyController* self, IIPCNotifyController* other) => self;
    internal static unsafe IRedirect* PassRedirectPointer(IRedirect* self, IRedirect* other) => self;
    internal static unsafe IDotNetAppUtils* PassDotNetAppUtilsPointer(IDotNetAppUtils* self, IDotNetAppUtils* other) => self;
    internal static unsafe IOutputInstallerInterop* PassOutputInstallerInteropPointer(IOutputInstallerInterop* self, IOutputInstallerInterop* other) => self;
    internal static unsafe IOutputterInterop* PassOutputterInteropPointer(IOutputterInterop* self, IOutputterInterop* other) => self;
    internal static unsafe ISharingStateInterop* PassSharingStateInteropPointer(ISharingStateInterop* self, ISharingStateInterop* other) => self;
    internal static unsafe IOutputIdProvider* PassOutputIdProviderPointer(IOutputIdProvider* self, IOutputIdProvider* other) => self;
    internal static unsafe IOutputController* PassOutputControllerPointer(IOutputController* self, IOutputController* other) => self;
    internal static unsafe IOutputManagerInterop* PassOutputManagerInteropPointer(IOutputManagerInterop* self, IOutputManagerInterop* other) => self;
    internal static unsafe IImportController* PassImportControllerPointer(IImportController* self, IImportController* other) => self;
    internal static unsafe IBuiltInOutputHandler* PassBuiltInOutputHandlerPointer(IBuiltInOutputHandler* self, IBuiltInOutputHandler* other) => self;
    internal static unsafe IAboutDialogController* PassAboutDialogControllerPointer(IAboutDialogController* self, IAboutDialogController* other) => self;
    internal static unsafe IAboutDialog* PassAboutDialogPointer(IAboutDialog* self, IAboutDialog* other) => self;
    /// <summary>
    /// Copies exactly _count characters starting at _src into a new managed string and does not
    /// look for a terminator, so embedded zero characters are kept. For example, a count of 5 over
    /// the buffer "hello" plus a terminator yields "hello", and a count of 0 yields an empty
    /// string.
    /// </summary>
    internal static unsafe string CreateStringFromChars(char* _src, ulong _count)
    {
        // The count is an unsigned 64-bit value but the string constructor takes an int, so any
        // count above 2,147,483,647 is rejected before the cast. Without this check the unchecked
        // cast would wrap: a count of 4,294,967,299 would become 3 and silently truncate the
        // string.
        if (_count > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }
        return new string(_src, 0, ((int)_count));
    }
    /// <summary>
    /// Gets the length and the character buffer from the string object through GetAtlStringLength
    /// and GetAtlStringBuffer, then applies the same int range check and counted copy as
    /// CreateStringFromChars.
    /// </summary>
    internal static unsafe string ReadAtlStringObject(ATL.AtlStringSource* _from_obj)
    {
        // The length is widened to ulong so the comparison against int.MaxValue below is done in
        // the same unsigned range as CreateStringFromChars.
        var _count = (ulong)GetAtlStringLength(_from_obj);
        var _src = GetAtlStringBuffer(_from_obj);
        if (_count > int.MaxValue)
        {
            throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }
        return new string(_src, 0, ((int)_count));
    }
    /// <summary>
    /// HRESULTs mark failure with the sign bit, so every negative value is passed to
    /// _com_issue_error, while zero and positive success codes such as 1 return without any effect.
    /// </summary>
    internal static void ThrowIfComFailed(int hr)
    {
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }
    /// <summary>
    /// Makes self a copy of varSrc and returns self so calls can be chained like an assignment.
    /// VariantInit first sets self to an empty variant, because VariantCopy clears its destination
    /// before copying and would otherwise act on whatever bytes self held.
    /// </summary>
    internal static unsafe _variant_t* AssignVariant(_variant_t* self, _variant_t* varSrc)
    {
        VariantInit((tagVARIANT*)self);
        var hr = VariantCopy((tagVARIANT*)self, ((tagVARIANT*)varSrc));
        // Uses the same sign rule as ThrowIfComFailed: a negative code from VariantCopy goes to
        // _com_issue_error instead of being returned.
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
        return self;
    }
    /// <summary>
    /// Treats the slot structure as if its first field were the interface pointer and returns that
    /// field. This holds only while the pointer stays at offset zero of the slot type, and no
    /// reference count is taken on the returned pointer.
    /// </summary>
    internal static unsafe IAboutDialogController* ReadAboutDialogControllerPointer(StdNative.AboutDialogControllerSlot* self)
    {
        return *(IAboutDialogController**)self;
    }
    internal static unsafe IBuiltInOutputHandler* ReadBuiltInOutputHandlerPointer(StdNative.BuiltInOutputHandlerSlot* self)
    {
        return *(IBuiltInOutputHandler**)self;
    }
    internal static unsafe IImportController* ReadImportControllerPointer(StdNative.ImportControllerSlot* self)
    {
        return *(IImportController**)self;
    }
    /// <summary>
    /// Same offset-zero read as the slot readers above; a null stored pointer comes back as null
    /// without any check.
    /// </summary>
    internal static unsafe IOutputController* ReadOutputControllerPointer(StdNative.NativeOutputController* self)
    {
        return *(IOutputController**)self;
    }
    internal static unsafe IRedirect* ReadRedirectPointer(StdNative.NativeRedirect* self)
    {
        return *(IRedirect**)self;
    }
    internal static unsafe IIPCNotifyController* ReadIPCNotifyControllerPointer(StdNative.IPCNotifyControllerSlot* self)
    {
        return *(IIPCNotifyController**)self;
    }
    internal static unsafe IAppUtilsController* ReadAppUtilsControllerPointer(StdNative.AppUtilsControllerSlot* self)
    {
        return *(IAppUtilsController**)self;
    }
    internal static unsafe IProgramOutputManagerController* ReadProgramOutputManagerControllerPointer(StdNative.NativeProgramOutputManagerController* self)
    {
        return *(IProgramOutputManagerController**)self;
    }
    /// <summary>
    /// Reads the controller pointer from the first eight bytes of the native controller structure,
    /// the same way as the other readers in this group.
    /// </summary>
    internal static unsafe ITrackerbirdController* ReadTrackerbirdControllerPointer(StdNative.NativeTrackerbirdController* self)
    {
        return *(ITrackerbirdController**)self;
    }
    /// <summary>
    /// Hands over the native buffer address held by the marshal context. The stored value is read,
    /// the field is set to zero and the old address is returned, so the caller now owns the buffer
    /// and a later PeekDetailsHandle yields null. For example, a context holding address A returns
    /// A and afterwards holds 0.
    /// </summary>
    internal static unsafe sbyte* DetachDetailsHandle(MsclrSupport.interop.details.MarshalContext* self)
    {
        // The value must be read before the field is cleared, or the address would be lost.
        var _result = *(long*)self;
        *(long*)self = 0;
        return (sbyte*)(_result);
    }
    /// <summary>
    /// Returns the held address without changing the field, so the context still owns the buffer
    /// after the call.
    /// </summary>
    internal static unsafe sbyte* PeekDetailsHandle(MsclrSupport.interop.details.MarshalContext* self)
    {
        return (sbyte*)*(long*)self;
    }
    /// <summary>
    /// Frees whatever address the context holds through FreeNativeMemory but leaves the field
    /// unchanged, so the context still names the freed buffer until AllocateDetailsHandle or
    /// DetachDetailsHandle writes a new value.
    /// </summary>
    internal static unsafe void ReleaseDetailsHandle(MsclrSupport.interop.details.MarshalContext* self)
    {
        FreeNativeMemory((sbyte*)((*(long*)self)));
    }
    /// <summary>
    /// Stores the address returned by AllocateMarshalBuffer for _size bytes in the context's first
    /// eight bytes and returns the context. Any address already there is overwritten without being
    /// freed.
    /// </summary>
    internal static unsafe MsclrSupport.interop.details.MarshalContext* AllocateDetailsHandle(MsclrSupport.interop.details.MarshalContext* self, ulong _size)
    {
        *(long*)self = (long)(AllocateMarshalBuffer(_size));
        return self;
    }
    /// <summary>
    /// The holder and AboutDialogGcHandle are read through the same leading eight-byte field, so
    /// the holder is reinterpreted and the object is fetched by GetAboutDialogFromHandle. The
    /// holder must already contain a handle value.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.About.IAboutDialog ReadAboutDialogHandle(MsclrSupport.HandleHolder* self)
    {
        return GetAboutDialogFromHandle((AboutDialogGcHandle*)self);
    }
    /// <summary>
    /// Delegates to ReplaceAboutDialog and returns self so the call can be chained like an
    /// assignment; AssignAboutDialogHandle does the same thing.
    /// </summary>
    internal static unsafe MsclrSupport.HandleHolder* CopyAboutDialogHandle(MsclrSupport.HandleHolder* self, SnagitCommonDotNet.About.IAboutDialog _right)
    {
        ReplaceAboutDialog(self, _right);
        return self;
    }
    /// <summary>
    /// Allocates a normal GCHandle for _ptr, which roots the object so the collector keeps it alive
    /// while native code holds only an integer, and writes that integer into the holder's first
    /// eight bytes. A value already in the holder is overwritten without being freed.
    /// </summary>
    internal static unsafe MsclrSupport.HandleHolder* WriteAboutDialogHandle(MsclrSupport.HandleHolder* self, SnagitCommonDotNet.About.IAboutDialog _ptr)
    {
        // GCHandle.Alloc with no handle type gives a normal, unpinned handle, so the stored value
        // identifies the handle and not the object's memory address, which may move.
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Returns the object placed in the holder by WriteOutputManagerInteropHandle or
    /// StoreOutputManagerInteropHandle; the cast relies on the holder and OutputManagerHandle
    /// sharing their leading eight-byte field.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Outputs.IOutputManagerInterop ReadOutputManagerInteropHandle(MsclrSupport.StringPinHolder* self)
    {
        return GetOutputManagerInteropFromHandle((OutputManagerHandle*)self);
    }
    internal static unsafe MsclrSupport.StringPinHolder* CopyOutputManagerInteropHandle(MsclrSupport.StringPinHolder* self, SnagitCommonDotNet.Outputs.IOutputManagerInterop _right)
    {
        ReplaceOutputManager(self, _right);
        return self;
    }
    /// <summary>
    /// Each call allocates a fresh handle, so writing twice to one holder leaves the first handle
    /// no longer reachable through the holder unless FreeOutputManagerInteropHandle ran in between.
    /// </summary>
    internal static unsafe MsclrSupport.StringPinHolder* WriteOutputManagerInteropHandle(MsclrSupport.StringPinHolder* self, SnagitCommonDotNet.Outputs.IOutputManagerInterop _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// If the holder contains zero, the call fails inside GetOutputIdProviderFromHandle instead of
    /// returning null.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Outputs.IOutputIdProvider ReadOutputIdProviderHandle(MsclrSupport.SafeHandleHolder* self)
    {
        return GetOutputIdProviderFromHandle((OutputIdProviderGcHandle*)self);
    }
    internal static unsafe MsclrSupport.SafeHandleHolder* CopyOutputIdProviderHandle(MsclrSupport.SafeHandleHolder* self, SnagitCommonDotNet.Outputs.IOutputIdProvider _right)
    {
        ReplaceOutputIdProvider(self, _right);
        return self;
    }
    /// <summary>
    /// A null _ptr is accepted: GCHandle.Alloc(null) yields a valid handle whose Target is null,
    /// which HasOutputIdProviderHandle then reports as false.
    /// </summary>
    internal static unsafe MsclrSupport.SafeHandleHolder* WriteOutputIdProviderHandle(MsclrSupport.SafeHandleHolder* self, SnagitCommonDotNet.Outputs.IOutputIdProvider _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Reinterprets the holder as a SharingStateGcHandle and returns the handle's target as the
    /// sharing state interface.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Outputs.ISharingStateInterop ReadSharingStateHandle(MsclrSupport.TrackingHandleHolder* self)
    {
        return GetSharingStateFromHandle((SharingStateGcHandle*)self);
    }
    internal static unsafe MsclrSupport.TrackingHandleHolder* CopySharingStateHandle(MsclrSupport.TrackingHandleHolder* self, SnagitCommonDotNet.Outputs.ISharingStateInterop _right)
    {
        ReplaceSharingState(self, _right);
        return self;
    }
    /// <summary>
    /// The handle value goes through ToPointer and a cast to long, so the full 64-bit value is
    /// stored in the holder's first field.
    /// </summary>
    internal static unsafe MsclrSupport.TrackingHandleHolder* WriteSharingStateHandle(MsclrSupport.TrackingHandleHolder* self, SnagitCommonDotNet.Outputs.ISharingStateInterop _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Reads the outputter object back from the handle value stored by WriteOutputterHandle or
    /// StoreOutputterHandle.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Outputs.IOutputterInterop ReadOutputterHandle(MsclrSupport.DelegateHolder* self)
    {
        return GetOutputterFromHandle((OutputterGcHandle*)self);
    }
    internal static unsafe MsclrSupport.DelegateHolder* CopyOutputterHandle(MsclrSupport.DelegateHolder* self, SnagitCommonDotNet.Outputs.IOutputterInterop _right)
    {
        ReplaceOutputter(self, _right);
        return self;
    }
    /// <summary>
    /// Roots the outputter object with a new handle; it stays alive until FreeOutputterHandle is
    /// called on the same eight bytes.
    /// </summary>
    internal static unsafe MsclrSupport.DelegateHolder* WriteOutputterHandle(MsclrSupport.DelegateHolder* self, SnagitCommonDotNet.Outputs.IOutputterInterop _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Returns the installer object from the holder's stored handle value; a Target of another type
    /// would make the cast in GetOutputInstallerFromHandle throw.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Outputs.IOutputInstallerInterop ReadOutputInstallerHandle(MsclrSupport.ArrayPinHolder* self)
    {
        return GetOutputInstallerFromHandle((OutputInstallerGcHandle*)self);
    }
    internal static unsafe MsclrSupport.ArrayPinHolder* CopyOutputInstallerHandle(MsclrSupport.ArrayPinHolder* self, SnagitCommonDotNet.Outputs.IOutputInstallerInterop _right)
    {
        ReplaceOutputInstaller(self, _right);
        return self;
    }
    /// <summary>
    /// Stores a new handle for the installer object and returns the holder for chaining.
    /// </summary>
    internal static unsafe MsclrSupport.ArrayPinHolder* WriteOutputInstallerHandle(MsclrSupport.ArrayPinHolder* self, SnagitCommonDotNet.Outputs.IOutputInstallerInterop _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Fetches the app utilities object through the handle value in the holder's first field.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Utilities.IDotNetAppUtils ReadDotNetAppUtilsHandle(MsclrSupport.BoxHolder* self)
    {
        return GetDotNetAppUtilsFromHandle((DotNetAppUtilsGcHandle*)self);
    }
    internal static unsafe MsclrSupport.BoxHolder* CopyDotNetAppUtilsHandle(MsclrSupport.BoxHolder* self, SnagitCommonDotNet.Utilities.IDotNetAppUtils _right)
    {
        ReplaceDotNetAppUtils(self, _right);
        return self;
    }
    /// <summary>
    /// Writes the handle for the app utilities object; any handle the holder had before is replaced
    /// without being freed.
    /// </summary>
    internal static unsafe MsclrSupport.BoxHolder* WriteDotNetAppUtilsHandle(MsclrSupport.BoxHolder* self, SnagitCommonDotNet.Utilities.IDotNetAppUtils _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Reinterprets the holder as a WindowUtilGcHandle and returns the object its handle refers to.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Utilities.IWindowUtil ReadWindowUtilHandle(MsclrSupport.ConstrainedHolder* self)
    {
        return GetWindowUtilFromHandle((WindowUtilGcHandle*)self);
    }
    internal static unsafe MsclrSupport.ConstrainedHolder* CopyWindowUtilHandle(MsclrSupport.ConstrainedHolder* self, SnagitCommonDotNet.Utilities.IWindowUtil _right)
    {
        ReplaceWindowUtil(self, _right);
        return self;
    }
    /// <summary>
    /// Roots the window utility object with a normal handle and stores the handle's integer value
    /// in the holder.
    /// </summary>
    internal static unsafe MsclrSupport.ConstrainedHolder* WriteWindowUtilHandle(MsclrSupport.ConstrainedHolder* self, SnagitCommonDotNet.Utilities.IWindowUtil _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Returns the feature switch object reached through the handle stored in the holder.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.FeatureSwitch.IFeatureSwitch ReadFeatureSwitchHandle(MsclrSupport.PinHolder* self)
    {
        return GetFeatureSwitchFromHandle((FeatureSwitchGcHandle*)self);
    }
    internal static unsafe MsclrSupport.PinHolder* CopyFeatureSwitchHandle(MsclrSupport.PinHolder* self, SnagitCommonDotNet.FeatureSwitch.IFeatureSwitch _right)
    {
        ReplaceFeatureSwitch(self, _right);
        return self;
    }
    /// <summary>
    /// Allocates and stores a handle for the feature switch object, which keeps it alive until the
    /// handle is freed.
    /// </summary>
    internal static unsafe MsclrSupport.PinHolder* WriteFeatureSwitchHandle(MsclrSupport.PinHolder* self, SnagitCommonDotNet.FeatureSwitch.IFeatureSwitch _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Returns the registry configuration object through the holder's stored handle value.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Registry.IRegistryConfig ReadRegistryConfigHandle(MsclrSupport.ObjectHolder* self)
    {
        return GetRegistryConfigFromHandle((RegistryConfigGcHandle*)self);
    }
    internal static unsafe MsclrSupport.ObjectHolder* CopyRegistryConfigHandle(MsclrSupport.ObjectHolder* self, SnagitCommonDotNet.Registry.IRegistryConfig _right)
    {
        ReplaceRegistryConfig(self, _right);
        return self;
    }
    /// <summary>
    /// Writes a new handle for the registry configuration object into the holder's first eight
    /// bytes.
    /// </summary>
    internal static unsafe MsclrSupport.ObjectHolder* WriteRegistryConfigHandle(MsclrSupport.ObjectHolder* self, SnagitCommonDotNet.Registry.IRegistryConfig _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Reads the share history object through the handle value in the holder by way of
    /// GetShareHistoryFromHandle.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.ShareHistory.IShareHistoryInterop ReadShareHistoryHandle(MsclrSupport.ReferenceHolder* self)
    {
        return GetShareHistoryFromHandle((ShareHistoryGcHandle*)self);
    }
    internal static unsafe MsclrSupport.ReferenceHolder* CopyShareHistoryHandle(MsclrSupport.ReferenceHolder* self, SnagitCommonDotNet.ShareHistory.IShareHistoryInterop _right)
    {
        ReplaceShareHistory(self, _right);
        return self;
    }
    /// <summary>
    /// Roots the share history object with a normal handle and stores its value in the holder.
    /// </summary>
    internal static unsafe MsclrSupport.ReferenceHolder* WriteShareHistoryHandle(MsclrSupport.ReferenceHolder* self, SnagitCommonDotNet.ShareHistory.IShareHistoryInterop _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Reads the toaster object through GetToasterFromHandle, reinterpreting the holder as a
    /// ToasterGcHandle.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.IToasterInterop ReadToasterHandle(MsclrSupport.InteriorPtrHolder* self)
    {
        return GetToasterFromHandle((ToasterGcHandle*)self);
    }
    internal static unsafe MsclrSupport.InteriorPtrHolder* CopyToasterHandle(MsclrSupport.InteriorPtrHolder* self, SnagitCommonDotNet.IToasterInterop _right)
    {
        ReplaceToaster(self, _right);
        return self;
    }
    /// <summary>
    /// Stores a fresh handle for the toaster object; the holder then keeps the object alive until
    /// that handle is freed.
    /// </summary>
    internal static unsafe MsclrSupport.InteriorPtrHolder* WriteToasterHandle(MsclrSupport.InteriorPtrHolder* self, SnagitCommonDotNet.IToasterInterop _ptr)
    {
        var _value = (IntPtr)GCHandle.Alloc(_ptr);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Reads a document info pointer from offset zero of the slot; both document info slot types
    /// are read this way, so both depend on the pointer being their first field.
    /// </summary>
    internal static unsafe CDocumentInfo* ReadDocumentInfoPointer(StdNative.DocumentInfoPointerSlot* self)
    {
        return *(CDocumentInfo**)self;
    }
    internal static unsafe IIdentityController* ReadIdentityControllerPointer(StdNative.IdentityControllerSlot* self)
    {
        return *(IIdentityController**)self;
    }
    internal static unsafe IFeatureSwitchController* ReadFeatureSwitchControllerPointer(StdNative.FeatureSwitchControllerSlot* self)
    {
        return *(IFeatureSwitchController**)self;
    }
    /// <summary>
    /// The value is copied out of the slot, so later writes to the slot do not change the pointer
    /// already returned.
    /// </summary>
    internal static unsafe CDocumentInfo* ReadDocumentInfoSlot(StdNative.DocumentInfoSlot* self)
    {
        return *(CDocumentInfo**)self;
    }
    /// <summary>
    /// This second group of slot readers repeats the first group's offset-zero reads for a separate
    /// set of slot types.
    /// </summary>
    internal static unsafe IAboutDialogController* ReadAboutDialogControllerSlot(StdNative.AboutDialogControllerSecondSlot* self)
    {
        return *(IAboutDialogController**)self;
    }
    internal static unsafe IBuiltInOutputHandler* ReadBuiltInOutputHandlerSlot(StdNative.BuiltInOutputHandlerSecondSlot* self)
    {
        return *(IBuiltInOutputHandler**)self;
    }
    internal static unsafe IImportController* ReadImportControllerSlot(StdNative.ImportControllerSecondSlot* self)
    {
        return *(IImportController**)self;
    }
    internal static unsafe IOutputController* ReadOutputControllerSlot(StdNative.OutputControllerSecondSlot* self)
    {
        return *(IOutputController**)self;
    }
    internal static unsafe IRedirect* ReadRedirectSlot(StdNative.RedirectSecondSlot* self)
    {
        return *(IRedirect**)self;
    }
    internal static unsafe IIPCNotifyController* ReadIPCNotifyControllerSlot(StdNative.IPCNotifyControllerSecondSlot* self)
    {
        return *(IIPCNotifyController**)self;
    }
    internal static unsafe IAppUtilsController* ReadAppUtilsControllerSlot(StdNative.AppUtilsControllerSecondSlot* self)
    {
        return *(IAppUtilsController**)self;
    }
    internal static unsafe IIdentityController* ReadIdentityControllerSlot(StdNative.IdentityControllerSecondSlot* self)
    {
        return *(IIdentityController**)self;
    }
    internal static unsafe IFeatureSwitchController* ReadFeatureSwitchControllerSlot(StdNative.FeatureSwitchControllerSecondSlot* self)
    {
        return *(IFeatureSwitchController**)self;
    }
    internal static unsafe IProgramOutputManagerController* ReadProgramOutputManagerControllerSlot(StdNative.ProgramOutputManagerControllerSecondSlot* self)
    {
        return *(IProgramOutputManagerController**)self;
    }
    /// <summary>
    /// Reads the controller pointer from the first field of its second slot type, with no null
    /// check.
    /// </summary>
    internal static unsafe ITrackerbirdController* ReadTrackerbirdControllerSlot(StdNative.TrackerbirdControllerSecondSlot* self)
    {
        return *(ITrackerbirdController**)self;
    }
    /// <summary>
    /// Turns the stored integer back into a GCHandle through the explicit IntPtr conversion and
    /// returns its Target cast to the interface. A zero value makes the conversion throw
    /// InvalidOperationException, a Target of another type makes the cast throw
    /// InvalidCastException, and a null Target is returned as null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.About.IAboutDialog GetAboutDialogFromHandle(AboutDialogGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        return ((SnagitCommonDotNet.About.IAboutDialog)_handle.Target);
    }
    /// <summary>
    /// Frees the handle so it no longer roots the object, then writes zero so the slot no longer
    /// names a freed handle. A second call on the same slot reads zero and throws
    /// InvalidOperationException in the conversion.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeAboutDialogHandle(AboutDialogGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        _handle.Free();
        *(long*)self = 0;
    }
    /// <summary>
    /// Writes the same eight bytes as WriteAboutDialogHandle, so a handle made by either method can
    /// be read or freed through the other's pointer type.
    /// </summary>
    internal static unsafe AboutDialogGcHandle* StoreAboutDialogHandle(AboutDialogGcHandle* self, SnagitCommonDotNet.About.IAboutDialog t)
    {
        var _value = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// Reports whether the stored handle's Target is non-null; the U1 attribute marshals the bool
    /// as a single byte for native callers. The check goes through GetAboutDialogFromHandle, so the
    /// holder must already contain a handle value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasAboutDialogHandle(MsclrSupport.HandleHolder* self)
    {
        return GetAboutDialogFromHandle((AboutDialogGcHandle*)self) != null;
    }
    /// <summary>
    /// Same effect as CopyAboutDialogHandle: delegates to ReplaceAboutDialog and returns self.
    /// </summary>
    internal static unsafe MsclrSupport.HandleHolder* AssignAboutDialogHandle(MsclrSupport.HandleHolder* self, SnagitCommonDotNet.About.IAboutDialog _right)
    {
        ReplaceAboutDialog(self, _right);
        return self;
    }
    /// <summary>
    /// For example, after StoreOutputManagerInteropHandle stores handle value h, this reads h,
    /// rebuilds the GCHandle and returns the same object that was stored.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.Outputs.IOutputManagerInterop GetOutputManagerInteropFromHandle(OutputManagerHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        return ((SnagitCommonDotNet.Outputs.IOutputManagerInterop)_handle.Target);
    }
    /// <summary>
    /// The stored value is read before the slot is zeroed, since a zero value cannot be turned back
    /// into the handle that must be freed.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeOutputManagerInteropHandle(OutputManagerHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        _handle.Free();
        *(long*)self = 0;
    }
    /// <summary>
    /// Allocates a handle for t and stores its value; the slot's earlier contents are not freed
    /// first.
    /// </summary>
    internal static unsafe OutputManagerHandle* StoreOutputManagerInteropHandle(OutputManagerHandle* self, SnagitCommonDotNet.Outputs.IOutputManagerInterop t)
    {
        var _value = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// True only when the holder contains a handle whose Target is not null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasOutputManagerInteropHandle(MsclrSupport.StringPinHolder* self)
    {
        return GetOutputManagerInteropFromHandle((OutputManagerHandle*)self) != null;
    }
    internal static unsafe MsclrSupport.StringPinHolder* AssignOutputManagerInteropHandle(MsclrSupport.StringPinHolder* self, SnagitCommonDotNet.Outputs.IOutputManagerInterop _right)
    {
        ReplaceOutputManager(self, _right);
        return self;
    }
    /// <summary>
    /// Rebuilds the handle from the slot and casts its Target to the output id provider interface.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.Outputs.IOutputIdProvider GetOutputIdProviderFromHandle(OutputIdProviderGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        return ((SnagitCommonDotNet.Outputs.IOutputIdProvider)_handle.Target);
    }
    /// <summary>
    /// After this call the slot holds zero and the provider object is no longer rooted by this
    /// handle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeOutputIdProviderHandle(OutputIdProviderGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        _handle.Free();
        *(long*)self = 0;
    }
    internal static unsafe OutputIdProviderGcHandle* StoreOutputIdProviderHandle(OutputIdProviderGcHandle* self, SnagitCommonDotNet.Outputs.IOutputIdProvider t)
    {
        var _value = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasOutputIdProviderHandle(MsclrSupport.SafeHandleHolder* self)
    {
        return GetOutputIdProviderFromHandle((OutputIdProviderGcHandle*)self) != null;
    }
    internal static unsafe MsclrSupport.SafeHandleHolder* AssignOutputIdProviderHandle(MsclrSupport.SafeHandleHolder* self, SnagitCommonDotNet.Outputs.IOutputIdProvider _right)
    {
        ReplaceOutputIdProvider(self, _right);
        return self;
    }
    /// <summary>
    /// Rebuilds the sharing state handle from the stored integer and returns its target.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.Outputs.ISharingStateInterop GetSharingStateFromHandle(SharingStateGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        return ((SnagitCommonDotNet.Outputs.ISharingStateInterop)_handle.Target);
    }
    /// <summary>
    /// Frees the sharing state handle, then clears the slot so the value cannot be freed a second
    /// time through it.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeSharingStateHandle(SharingStateGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        _handle.Free();
        *(long*)self = 0;
    }
    internal static unsafe SharingStateGcHandle* StoreSharingStateHandle(SharingStateGcHandle* self, SnagitCommonDotNet.Outputs.ISharingStateInterop t)
    {
        var _value = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasSharingStateHandle(MsclrSupport.TrackingHandleHolder* self)
    {
        return GetSharingStateFromHandle((SharingStateGcHandle*)self) != null;
    }
    internal static unsafe MsclrSupport.TrackingHandleHolder* AssignSharingStateHandle(MsclrSupport.TrackingHandleHolder* self, SnagitCommonDotNet.Outputs.ISharingStateInterop _right)
    {
        ReplaceSharingState(self, _right);
        return self;
    }
    /// <summary>
    /// Rebuilds the outputter handle from the slot value and returns the outputter object.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.Outputs.IOutputterInterop GetOutputterFromHandle(OutputterGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        return ((SnagitCommonDotNet.Outputs.IOutputterInterop)_handle.Target);
    }
    /// <summary>
    /// Frees the outputter handle and zeroes the slot, in that order.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeOutputterHandle(OutputterGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        _handle.Free();
        *(long*)self = 0;
    }
    internal static unsafe OutputterGcHandle* StoreOutputterHandle(OutputterGcHandle* self, SnagitCommonDotNet.Outputs.IOutputterInterop t)
    {
        var _value = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasOutputterHandle(MsclrSupport.DelegateHolder* self)
    {
        return GetOutputterFromHandle((OutputterGcHandle*)self) != null;
    }
    internal static unsafe MsclrSupport.DelegateHolder* AssignOutputterHandle(MsclrSupport.DelegateHolder* self, SnagitCommonDotNet.Outputs.IOutputterInterop _right)
    {
        ReplaceOutputter(self, _right);
        return self;
    }
    /// <summary>
    /// Rebuilds the installer handle and casts its target to the installer interface.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.Outputs.IOutputInstallerInterop GetOutputInstallerFromHandle(OutputInstallerGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        return ((SnagitCommonDotNet.Outputs.IOutputInstallerInterop)_handle.Target);
    }
    /// <summary>
    /// Frees the installer handle and leaves zero in the slot.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeOutputInstallerHandle(OutputInstallerGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        _handle.Free();
        *(long*)self = 0;
    }
    internal static unsafe OutputInstallerGcHandle* StoreOutputInstallerHandle(OutputInstallerGcHandle* self, SnagitCommonDotNet.Outputs.IOutputInstallerInterop t)
    {
        var _value = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasOutputInstallerHandle(MsclrSupport.ArrayPinHolder* self)
    {
        return GetOutputInstallerFromHandle((OutputInstallerGcHandle*)self) != null;
    }
    internal static unsafe MsclrSupport.ArrayPinHolder* AssignOutputInstallerHandle(MsclrSupport.ArrayPinHolder* self, SnagitCommonDotNet.Outputs.IOutputInstallerInterop _right)
    {
        ReplaceOutputInstaller(self, _right);
        return self;
    }
    /// <summary>
    /// Rebuilds the app utilities handle from the slot and returns its target.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.Utilities.IDotNetAppUtils GetDotNetAppUtilsFromHandle(DotNetAppUtilsGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        return ((SnagitCommonDotNet.Utilities.IDotNetAppUtils)_handle.Target);
    }
    /// <summary>
    /// Frees the app utilities handle, then writes zero into the slot.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeDotNetAppUtilsHandle(DotNetAppUtilsGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        _handle.Free();
        *(long*)self = 0;
    }
    internal static unsafe DotNetAppUtilsGcHandle* StoreDotNetAppUtilsHandle(DotNetAppUtilsGcHandle* self, SnagitCommonDotNet.Utilities.IDotNetAppUtils t)
    {
        var _value = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasDotNetAppUtilsHandle(MsclrSupport.BoxHolder* self)
    {
        return GetDotNetAppUtilsFromHandle((DotNetAppUtilsGcHandle*)self) != null;
    }
    internal static unsafe MsclrSupport.BoxHolder* AssignDotNetAppUtilsHandle(MsclrSupport.BoxHolder* self, SnagitCommonDotNet.Utilities.IDotNetAppUtils _right)
    {
        ReplaceDotNetAppUtils(self, _right);
        return self;
    }
    /// <summary>
    /// Rebuilds the window utility handle and returns the object it refers to.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.Utilities.IWindowUtil GetWindowUtilFromHandle(WindowUtilGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        return ((SnagitCommonDotNet.Utilities.IWindowUtil)_handle.Target);
    }
    /// <summary>
    /// Frees the window utility handle and clears the slot afterwards.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeWindowUtilHandle(WindowUtilGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        _handle.Free();
        *(long*)self = 0;
    }
    internal static unsafe WindowUtilGcHandle* StoreWindowUtilHandle(WindowUtilGcHandle* self, SnagitCommonDotNet.Utilities.IWindowUtil t)
    {
        var _value = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasWindowUtilHandle(MsclrSupport.ConstrainedHolder* self)
    {
        return GetWindowUtilFromHandle((WindowUtilGcHandle*)self) != null;
    }
    internal static unsafe MsclrSupport.ConstrainedHolder* AssignWindowUtilHandle(MsclrSupport.ConstrainedHolder* self, SnagitCommonDotNet.Utilities.IWindowUtil _right)
    {
        ReplaceWindowUtil(self, _right);
        return self;
    }
    /// <summary>
    /// Rebuilds the feature switch handle and casts its target to the feature switch interface.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.FeatureSwitch.IFeatureSwitch GetFeatureSwitchFromHandle(FeatureSwitchGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        return ((SnagitCommonDotNet.FeatureSwitch.IFeatureSwitch)_handle.Target);
    }
    /// <summary>
    /// Frees the feature switch handle, then sets the slot to zero.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeFeatureSwitchHandle(FeatureSwitchGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        _handle.Free();
        *(long*)self = 0;
    }
    internal static unsafe FeatureSwitchGcHandle* StoreFeatureSwitchHandle(FeatureSwitchGcHandle* self, SnagitCommonDotNet.FeatureSwitch.IFeatureSwitch t)
    {
        var _value = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasFeatureSwitchHandle(MsclrSupport.PinHolder* self)
    {
        return GetFeatureSwitchFromHandle((FeatureSwitchGcHandle*)self) != null;
    }
    internal static unsafe MsclrSupport.PinHolder* AssignFeatureSwitchHandle(MsclrSupport.PinHolder* self, SnagitCommonDotNet.FeatureSwitch.IFeatureSwitch _right)
    {
        ReplaceFeatureSwitch(self, _right);
        return self;
    }
    /// <summary>
    /// Rebuilds the registry configuration handle from the slot value and returns its target.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.Registry.IRegistryConfig GetRegistryConfigFromHandle(RegistryConfigGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        return ((SnagitCommonDotNet.Registry.IRegistryConfig)_handle.Target);
    }
    /// <summary>
    /// Frees the registry configuration handle and clears the slot, which ends the rooting of that
    /// object through this handle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeRegistryConfigHandle(RegistryConfigGcHandle* self)
    {
        var _ptr = new IntPtr(*(long*)self);
        GCHandle _handle = (GCHandle)((_ptr));
        _handle.Free();
        *(long*)self = 0;
    }
    internal static unsafe RegistryConfigGcHandle* StoreRegistryConfigHandle(RegistryConfigGcHandle* self, SnagitCommonDotNet.Registry.IRegistryConfig t)
    {
        var _value = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = (long)_value.ToPointer();
        return self;
    }
    /// <summary>
    /// True only when the holder's handle refers to a non-null registry configuration object; the
    /// bool is marshaled as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasRegistryConfigHandle(MsclrSupport.ObjectHolder* self)
    {
        return GetRegistryConfigFromHandle((RegistryConfigGcHandle*)self) != null;
    }
};
