/*
 * Keeps managed interop objects reachable from native code and converts settings to native form.
 * Each native slot stores a GCHandle as a 64-bit value: Alloc functions create it, Get functions
 * read its Target, Set functions retarget it in place, and Free functions release it and zero the
 * slot, so a slot must be allocated before any get or set. Replace functions swap the held object
 * and dispose the old one when it implements IDisposable. ToNative functions allocate, construct
 * and fill a native structure; ToManaged functions fill a new managed object; both return null for
 * null.
 */
using SnagitCommonDotNet;
using SnagitCommonDotNet.About;
using SnagitCommonDotNet.EffectVms;
using SnagitCommonDotNet.FeatureSwitch;
using SnagitCommonDotNet.Outputs;
using SnagitCommonDotNet.ProgramOutput;
using SnagitCommonDotNet.Registry;
using SnagitCommonDotNet.ShareHistory;
using SnagitCommonDotNet.Utilities;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static OutputManagerHandle* SetOutputManagerTarget(OutputManagerHandle* self, IOutputManagerInterop t)
    {
        // The slot holds the handle's IntPtr widened to a long, as written by the Alloc functions,
        // so reading it back rebuilds the same handle.
        IntPtr handlePtr = new IntPtr(*(long*)self);
        // The explicit conversion throws InvalidOperationException when the slot is zero, as it is
        // after a Free call.
        GCHandle handle = (GCHandle)handlePtr;
        // Setting Target changes which object the existing handle refers to; the slot value stays
        // the same, so any other holder of that value sees the new object.
        handle.Target = t;

        // Returning self lets the caller chain the call the way a C++ assignment would.
        return self;
    }

    /// <summary>
    /// Retargets the share-history slot in place; ReplaceShareHistory calls it once the previous
    /// object has been disposed.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ShareHistoryGcHandle* SetShareHistoryTarget(ShareHistoryGcHandle* self, IShareHistoryInterop t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// Retargets the toaster slot; reached through ReplaceToaster and so through AssignToaster.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ToasterGcHandle* SetToasterTarget(ToasterGcHandle* self, IToasterInterop t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// Retargets the output-id-provider slot; ReplaceOutputIdProvider calls it after disposing the
    /// old provider.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static OutputIdProviderGcHandle* SetOutputIdProviderTarget(OutputIdProviderGcHandle* self, IOutputIdProvider t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// Retargets the sharing-state slot for ReplaceSharingState.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static SharingStateGcHandle* SetSharingStateTarget(SharingStateGcHandle* self, ISharingStateInterop t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        // A null t clears the target but keeps the handle allocated, so the slot stays valid for a
        // later set.
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// Retargets the outputter slot for ReplaceOutputter.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static OutputterGcHandle* SetOutputterTarget(OutputterGcHandle* self, IOutputterInterop t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// Retargets the output-installer slot for ReplaceOutputInstaller.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static OutputInstallerGcHandle* SetOutputInstallerTarget(OutputInstallerGcHandle* self, IOutputInstallerInterop t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// Retargets the window-util slot for ReplaceWindowUtil.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static WindowUtilGcHandle* SetWindowUtilTarget(WindowUtilGcHandle* self, IWindowUtil t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// Retargets the feature-switch slot for ReplaceFeatureSwitch.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static FeatureSwitchGcHandle* SetFeatureSwitchTarget(FeatureSwitchGcHandle* self, IFeatureSwitch t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// Retargets the app-utils slot for ReplaceDotNetAppUtils.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static DotNetAppUtilsGcHandle* SetDotNetAppUtilsTarget(DotNetAppUtilsGcHandle* self, IDotNetAppUtils t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// Retargets the about-dialog slot for ReplaceAboutDialog.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static AboutDialogGcHandle* SetAboutDialogTarget(AboutDialogGcHandle* self, IAboutDialog t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// Retargets the registry-config slot; reached from AssignRegistryConfig through
    /// ReplaceRegistryConfig.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static RegistryConfigGcHandle* SetRegistryConfigTarget(RegistryConfigGcHandle* self, IRegistryConfig t)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Target = t;

        return self;
    }

    /// <summary>
    /// The holder pointer is read as the outputter handle slot, so the holder and the slot must
    /// share the same storage at that address.
    /// </summary>
    internal unsafe static void ReplaceOutputter(MsclrSupport.DelegateHolder* self, IOutputterInterop _new_ptr)
    {
        // Interface references compare by identity, so passing the object already held does
        // nothing and that object is not disposed while still in use.
        if (GetOutputterFromHandle((OutputterGcHandle*)self) != _new_ptr)
        {
            // Each call re-reads the slot; when nothing is held there is nothing to dispose.
            if (GetOutputterFromHandle((OutputterGcHandle*)self) != null)
            {
                // Only objects implementing IDisposable are disposed; any other object is just
                // dropped from the handle.
                IDisposable disposable = GetOutputterFromHandle((OutputterGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            // Retargeting comes after Dispose, so if Dispose throws the handle keeps the old
            // object. Holding A and passing B disposes A and then points the handle at B; passing
            // A again changes nothing; passing null disposes A and leaves the slot allocated with
            // a null target.
            SetOutputterTarget((OutputterGcHandle*)self, _new_ptr);
        }
    }
    
    /// <summary>
    /// The same swap as ReplaceOutputter, for the app-utils slot reached through a BoxHolder
    /// pointer.
    /// </summary>
    internal unsafe static void ReplaceDotNetAppUtils(MsclrSupport.BoxHolder* self, IDotNetAppUtils _new_ptr)
    {
        if (GetDotNetAppUtilsFromHandle((DotNetAppUtilsGcHandle*)self) != _new_ptr)
        {
            if (GetDotNetAppUtilsFromHandle((DotNetAppUtilsGcHandle*)self) != null)
            {
                IDisposable disposable = GetDotNetAppUtilsFromHandle((DotNetAppUtilsGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetDotNetAppUtilsTarget((DotNetAppUtilsGcHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// The same swap for the window-util slot reached through a ConstrainedHolder pointer.
    /// </summary>
    internal unsafe static void ReplaceWindowUtil(MsclrSupport.ConstrainedHolder* self, IWindowUtil _new_ptr)
    {
        if (GetWindowUtilFromHandle((WindowUtilGcHandle*)self) != _new_ptr)
        {
            if (GetWindowUtilFromHandle((WindowUtilGcHandle*)self) != null)
            {
                IDisposable disposable = GetWindowUtilFromHandle((WindowUtilGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetWindowUtilTarget((WindowUtilGcHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// The result is marshalled as a one-byte boolean, so native callers see 1 or 0; it is 1 when
    /// the handle's target is not null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasShareHistory(MsclrSupport.ReferenceHolder* self)
    {
        return GetShareHistoryFromHandle((ShareHistoryGcHandle*)self) != null;
    }

    /// <summary>
    /// The cast throws InvalidCastException if the handle holds an object of another type; a null
    /// target returns null.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static IShareHistoryInterop GetShareHistoryFromHandle(ShareHistoryGcHandle* self)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        return (IShareHistoryInterop)handle.Target;
    }

    /// <summary>
    /// Runs ReplaceShareHistory and returns self so the call can be chained like an assignment.
    /// </summary>
    internal unsafe static MsclrSupport.ReferenceHolder* AssignShareHistory(MsclrSupport.ReferenceHolder* self, IShareHistoryInterop _right)
    {
        ReplaceShareHistory(self, _right);
        return self;
    }

    /// <summary>
    /// GCHandle.Alloc creates a normal handle that keeps t alive until it is freed; its IntPtr is
    /// stored in the slot as a long, and every Get, Set or Replace on the slot depends on this call
    /// having run.
    /// </summary>
    internal unsafe static ShareHistoryGcHandle* AllocShareHistoryHandle(ShareHistoryGcHandle* self, IShareHistoryInterop t)
    {
        IntPtr handlePtr = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = handlePtr.ToInt64();

        return self;
    }

    /// <summary>
    /// Frees the handle so its target can be collected, then zeroes the slot; a later Get, Set or
    /// second Free reads zero and throws InvalidOperationException in the conversion.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeShareHistoryHandle(ShareHistoryGcHandle* self)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Returns 1 when the toaster handle has a target; the slot must already hold an allocated
    /// handle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasToaster(MsclrSupport.InteriorPtrHolder* self)
    {
        return GetToasterFromHandle((ToasterGcHandle*)self) != null;
    }

    /// <summary>
    /// Rebuilds the toaster handle from the slot and casts its target, giving null when the target
    /// is null.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static IToasterInterop GetToasterFromHandle(ToasterGcHandle* self)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        return (IToasterInterop)handle.Target;
    }

    /// <summary>
    /// Swaps in the new toaster through ReplaceToaster and returns self for chaining.
    /// </summary>
    internal unsafe static MsclrSupport.InteriorPtrHolder* AssignToaster(MsclrSupport.InteriorPtrHolder* self, IToasterInterop _right)
    {
        ReplaceToaster(self, _right);
        return self;
    }

    /// <summary>
    /// Allocates a normal handle for the toaster and writes it into the slot as a 64-bit value.
    /// </summary>
    internal unsafe static ToasterGcHandle* AllocToasterHandle(ToasterGcHandle* self, IToasterInterop t)
    {
        IntPtr handlePtr = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = handlePtr.ToInt64();

        return self;
    }

    /// <summary>
    /// Frees the toaster handle and zeroes the slot, so the slot cannot be read again until it is
    /// reallocated.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeToasterHandle(ToasterGcHandle* self)
    {
        IntPtr handlePtr = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)handlePtr;
        handle.Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// The same identity check, dispose and retarget steps, for the output installer reached
    /// through an ArrayPinHolder pointer.
    /// </summary>
    internal unsafe static void ReplaceOutputInstaller(MsclrSupport.ArrayPinHolder* self, IOutputInstallerInterop _new_ptr)
    {
        if (GetOutputInstallerFromHandle((OutputInstallerGcHandle*)self) != _new_ptr)
        {
            if (GetOutputInstallerFromHandle((OutputInstallerGcHandle*)self) != null)
            {
                IDisposable disposable = GetOutputInstallerFromHandle((OutputInstallerGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetOutputInstallerTarget((OutputInstallerGcHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// The same swap for the feature switch reached through a PinHolder pointer.
    /// </summary>
    internal unsafe static void ReplaceFeatureSwitch(MsclrSupport.PinHolder* self, IFeatureSwitch _new_ptr)
    {
        if (GetFeatureSwitchFromHandle((FeatureSwitchGcHandle*)self) != _new_ptr)
        {
            if (GetFeatureSwitchFromHandle((FeatureSwitchGcHandle*)self) != null)
            {
                IDisposable disposable = GetFeatureSwitchFromHandle((FeatureSwitchGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetFeatureSwitchTarget((FeatureSwitchGcHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// The same swap for the registry config reached through an ObjectHolder pointer;
    /// AssignRegistryConfig below wraps it.
    /// </summary>
    internal unsafe static void ReplaceRegistryConfig(MsclrSupport.ObjectHolder* self, IRegistryConfig _new_ptr)
    {
        if (GetRegistryConfigFromHandle((RegistryConfigGcHandle*)self) != _new_ptr)
        {
            if (GetRegistryConfigFromHandle((RegistryConfigGcHandle*)self) != null)
            {
                IDisposable disposable = GetRegistryConfigFromHandle((RegistryConfigGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetRegistryConfigTarget((RegistryConfigGcHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// Replaces the registry config and returns self for chaining.
    /// </summary>
    internal unsafe static MsclrSupport.ObjectHolder* AssignRegistryConfig(MsclrSupport.ObjectHolder* self, IRegistryConfig _right)
    {
        ReplaceRegistryConfig(self, _right);
        return self;
    }

    /// <summary>
    /// The same swap for share history reached through a ReferenceHolder pointer;
    /// AssignShareHistory calls it.
    /// </summary>
    internal unsafe static void ReplaceShareHistory(MsclrSupport.ReferenceHolder* self, IShareHistoryInterop _new_ptr)
    {
        if (GetShareHistoryFromHandle((ShareHistoryGcHandle*)self) != _new_ptr)
        {
            if (GetShareHistoryFromHandle((ShareHistoryGcHandle*)self) != null)
            {
                IDisposable disposable = GetShareHistoryFromHandle((ShareHistoryGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetShareHistoryTarget((ShareHistoryGcHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// The same swap for the toaster reached through an InteriorPtrHolder pointer; AssignToaster
    /// calls it.
    /// </summary>
    internal unsafe static void ReplaceToaster(MsclrSupport.InteriorPtrHolder* self, IToasterInterop _new_ptr)
    {
        if (GetToasterFromHandle((ToasterGcHandle*)self) != _new_ptr)
        {
            if (GetToasterFromHandle((ToasterGcHandle*)self) != null)
            {
                IDisposable disposable = GetToasterFromHandle((ToasterGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetToasterTarget((ToasterGcHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// The same swap for the about dialog reached through a HandleHolder pointer.
    /// </summary>
    internal unsafe static void ReplaceAboutDialog(MsclrSupport.HandleHolder* self, IAboutDialog _new_ptr)
    {
        if (GetAboutDialogFromHandle((AboutDialogGcHandle*)self) != _new_ptr)
        {
            if (GetAboutDialogFromHandle((AboutDialogGcHandle*)self) != null)
            {
                IDisposable disposable = GetAboutDialogFromHandle((AboutDialogGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetAboutDialogTarget((AboutDialogGcHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// The same swap for the output-id provider reached through a SafeHandleHolder pointer.
    /// </summary>
    internal unsafe static void ReplaceOutputIdProvider(MsclrSupport.SafeHandleHolder* self, IOutputIdProvider _new_ptr)
    {
        if (GetOutputIdProviderFromHandle((OutputIdProviderGcHandle*)self) != _new_ptr)
        {
            if (GetOutputIdProviderFromHandle((OutputIdProviderGcHandle*)self) != null)
            {
                IDisposable disposable = GetOutputIdProviderFromHandle((OutputIdProviderGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetOutputIdProviderTarget((OutputIdProviderGcHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// The same swap for the output manager, read through GetOutputManagerInteropFromHandle from a
    /// StringPinHolder pointer.
    /// </summary>
    internal unsafe static void ReplaceOutputManager(MsclrSupport.StringPinHolder* self, IOutputManagerInterop _new_ptr)
    {
        if (GetOutputManagerInteropFromHandle((OutputManagerHandle*)self) != _new_ptr)
        {
            if (GetOutputManagerInteropFromHandle((OutputManagerHandle*)self) != null)
            {
                IDisposable disposable = GetOutputManagerInteropFromHandle((OutputManagerHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetOutputManagerTarget((OutputManagerHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// The same swap for the sharing state reached through a TrackingHandleHolder pointer.
    /// </summary>
    internal unsafe static void ReplaceSharingState(MsclrSupport.TrackingHandleHolder* self, ISharingStateInterop _new_ptr)
    {
        if (GetSharingStateFromHandle((SharingStateGcHandle*)self) != _new_ptr)
        {
            if (GetSharingStateFromHandle((SharingStateGcHandle*)self) != null)
            {
                IDisposable disposable = GetSharingStateFromHandle((SharingStateGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetSharingStateTarget((SharingStateGcHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// A null source returns null before any allocation.
    /// </summary>
    internal unsafe static GeneratedClasses.CProgramOutputSettings* ToNativeProgramOutputSettings(ProgramOutputSettings source)
    {
        if (source == null)
        {
            return null;
        }

        // 40 bytes are requested for the native settings; the same 40 must be passed to delete if
        // construction fails.
        GeneratedClasses.CProgramOutputSettings* buffer = (GeneratedClasses.CProgramOutputSettings*)@new(40U);
        bool constructed = false;
        GeneratedClasses.CProgramOutputSettings* target;
        try
        {
            if (buffer != null)
            {
                // glo receives the raw buffer, and its result is the object that CopyToNative
                // fills.
                target = glo(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            // constructed is still false only when the constructor call threw; the buffer is then
            // deleted with its allocation size before the exception is rethrown, so a failed
            // construction does not keep the memory.
            if (!constructed)
            {
                delete(buffer, 40U);
            }
            // A bare throw rethrows the original exception with its stack trace intact.
            throw;
        }
        // The constructed object is filled from source, and the caller gets back the pointer
        // CopyToNative returns.
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise a new ProgramOutputSettings is filled from the native fields.
    /// </summary>
    internal unsafe static ProgramOutputSettings ToManagedProgramOutputSettings(GeneratedClasses.CProgramOutputSettings* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new ProgramOutputSettings());
    }


    internal unsafe static EffectSettings CopyToManagedEffectSettings(GeneratedClasses.CEffectSettings* source, EffectSettings dest)
    {
        if (source == null)
        {
            return dest;
        }
        else
        {
            return dest;
        }
    }

    /// <summary>
    /// Page curl settings take 24 bytes, constructed by gma and deleted with the same 24 if that
    /// call throws.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsPageCurl* ToNativeEffectSettingsPageCurl(EffectSettingsPageCurl source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsPageCurl* buffer = (GeneratedClasses.CEffectSettingsPageCurl*)
                                                                @new(24U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsPageCurl* target;
        try
        {
            if (buffer != null)
            {
                target = gma(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 24U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Perspective shear settings take 88 bytes, constructed by gme, with the matching 88 given to
    /// delete on failure.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsPerspectiveShear* ToNativeEffectSettingsPerspectiveShear(EffectSettingsPerspectiveShear source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsPerspectiveShear* buffer = (GeneratedClasses.CEffectSettingsPerspectiveShear*)
                                                                       @new(88U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsPerspectiveShear* target;
        try
        {
            if (buffer != null)
            {
                target = gme(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 88U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise a new EffectSettingsPerspectiveShear receives the perspective,
    /// shear and corner.
    /// </summary>
    internal unsafe static EffectSettingsPerspectiveShear ToManagedEffectSettingsPerspectiveShear(GeneratedClasses.CEffectSettingsPerspectiveShear* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectSettingsPerspectiveShear());
    }


    /// <summary>
    /// Spotlight magnify settings take 64 bytes, constructed by gmi.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsSpotlightMagnify* ToNativeEffectSettingsSpotlightMagnify(EffectSettingsSpotlightMagnify source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsSpotlightMagnify* buffer = (GeneratedClasses.CEffectSettingsSpotlightMagnify*)
                                                                       @new(64U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsSpotlightMagnify* target;
        try
        {
            if (buffer != null)
            {
                target = gmi(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 64U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise a new EffectSettingsSpotlightMagnify receives magnification and
    /// opacity.
    /// </summary>
    internal unsafe static EffectSettingsSpotlightMagnify ToManagedEffectSettingsSpotlightMagnify(GeneratedClasses.CEffectSettingsSpotlightMagnify* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectSettingsSpotlightMagnify());
    }


    /// <summary>
    /// A color takes 24 bytes; the border, caption-option and color-replacement copies call this to
    /// build their nested colors, and a null color stays null.
    /// </summary>
    internal unsafe static GeneratedClasses.CInteropColor* ToNativeInteropColor(InteropColor source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CInteropColor* buffer = (GeneratedClasses.CInteropColor*)@new(24U);
        bool constructed = false;
        GeneratedClasses.CInteropColor* target;
        try
        {
            if (buffer != null)
            {
                target = gmm(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 24U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise a new InteropColor receives A, R, G and B.
    /// </summary>
    internal unsafe static InteropColor ToManagedInteropColor(GeneratedClasses.CInteropColor* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new InteropColor());
    }

    /// <summary>
    /// A border takes 88 bytes; its CopyToNative also calls ToNativeInteropColor, so a border with
    /// a color makes two native allocations.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsBorder* ToNativeEffectSettingsBorder(EffectSettingsBorder source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsBorder* buffer = (GeneratedClasses.CEffectSettingsBorder*)@new(88U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsBorder* target;
        try
        {
            if (buffer != null)
            {
                target = gmq(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 88U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; a null native color inside gives a null managed Color.
    /// </summary>
    internal unsafe static EffectSettingsBorder ToManagedEffectSettingsBorder(GeneratedClasses.CEffectSettingsBorder* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectSettingsBorder());
    }

    /// <summary>
    /// A caption takes 88 bytes; filling it builds nested caption options, which hold their own
    /// color, so one call can make three allocations.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsCaption* ToNativeEffectSettingsCaption(EffectSettingsCaption source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsCaption* buffer = (GeneratedClasses.CEffectSettingsCaption*)@new(88U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsCaption* target;
        try
        {
            if (buffer != null)
            {
                target = gmu(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 88U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise the text and nested options are read into a new
    /// EffectSettingsCaption.
    /// </summary>
    internal unsafe static EffectSettingsCaption ToManagedEffectSettingsCaption(GeneratedClasses.CEffectSettingsCaption* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectSettingsCaption());
    }


    /// <summary>
    /// Caption options take 136 bytes, constructed by gmy; the text color inside is built by
    /// ToNativeInteropColor.
    /// </summary>
    internal unsafe static GeneratedClasses.CCaptionOptions* ToNativeCaptionOptions(CaptionOptions source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CCaptionOptions* buffer = (GeneratedClasses.CCaptionOptions*)@new(136U);
        bool constructed = false;
        GeneratedClasses.CCaptionOptions* target;
        try
        {
            if (buffer != null)
            {
                target = gmy(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 136U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise font name, size, weight and text color are read into new
    /// CaptionOptions.
    /// </summary>
    internal unsafe static CaptionOptions ToManagedCaptionOptions(GeneratedClasses.CCaptionOptions* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new CaptionOptions());
    }


    /// <summary>
    /// Color adjustment settings take 56 bytes, constructed by gnc, with four plain value fields.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsColorAdjustment* ToNativeEffectSettingsColorAdjustment(EffectSettingsColorAdjustment source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsColorAdjustment* buffer = (GeneratedClasses.CEffectSettingsColorAdjustment*)
                                                                      @new(56U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsColorAdjustment* target;
        try
        {
            if (buffer != null)
            {
                target = gnc(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 56U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise brightness, contrast, hue and saturation are copied into a new
    /// object.
    /// </summary>
    internal unsafe static EffectSettingsColorAdjustment ToManagedEffectSettingsColorAdjustment(GeneratedClasses.CEffectSettingsColorAdjustment* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectSettingsColorAdjustment());
    }


    /// <summary>
    /// A replacement list takes 40 bytes here, plus one native replacement for each entry, each
    /// holding two colors.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsColorReplacement* ToNativeEffectSettingsColorReplacement(EffectSettingsColorReplacement source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsColorReplacement* buffer = (GeneratedClasses.CEffectSettingsColorReplacement*)
                                                                       @new(40U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsColorReplacement* target;
        try
        {
            if (buffer != null)
            {
                target = gng(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 40U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise the managed Replacements list of the new object is filled from
    /// the native vector.
    /// </summary>
    internal unsafe static EffectSettingsColorReplacement ToManagedEffectSettingsColorReplacement(GeneratedClasses.CEffectSettingsColorReplacement* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectSettingsColorReplacement());
    }

    /// <summary>
    /// A single replacement takes 56 bytes, constructed by gnk, before its From and To colors are
    /// attached.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectColorReplacement* ToNativeEffectColorReplacement(EffectColorReplacement source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectColorReplacement* buffer = (GeneratedClasses.CEffectColorReplacement*)@new(56U);
        bool constructed = false;
        GeneratedClasses.CEffectColorReplacement* target;
        try
        {
            if (buffer != null)
            {
                target = gnk(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 56U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise From, To and Tolerance are read into a new
    /// EffectColorReplacement.
    /// </summary>
    internal unsafe static EffectColorReplacement ToManagedEffectColorReplacement(GeneratedClasses.CEffectColorReplacement* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectColorReplacement());
    }


    /// <summary>
    /// Edge settings take 104 bytes, constructed by gno, before the Sides vector is sized and
    /// filled.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsEdge* ToNativeEffectSettingsEdge(EffectSettingsEdge source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsEdge* buffer = (GeneratedClasses.CEffectSettingsEdge*)@new(104U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsEdge* target;
        try
        {
            if (buffer != null)
            {
                target = gno(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 104U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise the sides and size are read into a new EffectSettingsEdge.
    /// </summary>
    internal unsafe static EffectSettingsEdge ToManagedEffectSettingsEdge(GeneratedClasses.CEffectSettingsEdge* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectSettingsEdge());
    }

    /// <summary>
    /// Filter settings take 24 bytes, constructed by gns.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsFilter* ToNativeEffectSettingsFilter(EffectSettingsFilter source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsFilter* buffer = (GeneratedClasses.CEffectSettingsFilter*)@new(24U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsFilter* target;
        try
        {
            if (buffer != null)
            {
                target = gns(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 24U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Rotation settings take 24 bytes, constructed by gnw, and carry only the angle.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsRotation* ToNativeEffectSettingsRotation(EffectSettingsRotation source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsRotation* buffer = (GeneratedClasses.CEffectSettingsRotation*)@new(24U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsRotation* target;
        try
        {
            if (buffer != null)
            {
                target = gnw(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 24U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Scale settings take 40 bytes, constructed by goa.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsScale* ToNativeEffectSettingsScale(EffectSettingsScale source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsScale* buffer = (GeneratedClasses.CEffectSettingsScale*)@new(40U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsScale* target;
        try
        {
            if (buffer != null)
            {
                target = goa(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 40U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; KeepAspectRatio reads true for any nonzero native byte.
    /// </summary>
    internal unsafe static EffectSettingsScale ToManagedEffectSettingsScale(GeneratedClasses.CEffectSettingsScale* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectSettingsScale());
    }

    /// <summary>
    /// Shadow settings take 48 bytes, constructed by goe.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsShadow* ToNativeEffectSettingsShadow(EffectSettingsShadow source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsShadow* buffer = (GeneratedClasses.CEffectSettingsShadow*)@new(48U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsShadow* target;
        try
        {
            if (buffer != null)
            {
                target = goe(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 48U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; Position comes back through the numeric Direction cast.
    /// </summary>
    internal unsafe static EffectSettingsShadow ToManagedEffectSettingsShadow(GeneratedClasses.CEffectSettingsShadow* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectSettingsShadow());
    }

    /// <summary>
    /// Trim settings take 40 bytes, constructed by goi, with four plain edge values.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsTrim* ToNativeEffectSettingsTrim(EffectSettingsTrim source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsTrim* buffer = (GeneratedClasses.CEffectSettingsTrim*)@new(40U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsTrim* target;
        try
        {
            if (buffer != null)
            {
                target = goi(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 40U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null; otherwise the four trim edges are copied into a new EffectSettingsTrim.
    /// </summary>
    internal unsafe static EffectSettingsTrim ToManagedEffectSettingsTrim(GeneratedClasses.CEffectSettingsTrim* source)
    {
        if (source == null)
        {
            return null;
        }

        return CopyToManaged(source, new EffectSettingsTrim());
    }

    /// <summary>
    /// Watermark settings take 88 bytes, constructed by gom, and a null ImagePath is stored as an
    /// empty string.
    /// </summary>
    internal unsafe static GeneratedClasses.CEffectSettingsWatermark* ToNativeEffectSettingsWatermark(EffectSettingsWatermark source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsWatermark* buffer = (GeneratedClasses.CEffectSettingsWatermark*)@new(88U);
        bool constructed = false;
        GeneratedClasses.CEffectSettingsWatermark* target;
        try
        {
            if (buffer != null)
            {
                target = gom(buffer);
                constructed = true;
            }
            else
            {
                target = null;
                constructed = true;
            }
        }
        catch
        {
            if (!constructed)
            {
                delete(buffer, 88U);
            }
            throw;
        }
        return CopyToNative(source, target);
    }
}
