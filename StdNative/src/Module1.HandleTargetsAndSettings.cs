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
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ShareHistoryGcHandle* SetShareHistoryTarget(ShareHistoryGcHandle* self, IShareHistoryInterop t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ToasterGcHandle* SetToasterTarget(ToasterGcHandle* self, IToasterInterop t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static OutputIdProviderGcHandle* SetOutputIdProviderTarget(OutputIdProviderGcHandle* self, IOutputIdProvider t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static SharingStateGcHandle* SetSharingStateTarget(SharingStateGcHandle* self, ISharingStateInterop t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static OutputterGcHandle* SetOutputterTarget(OutputterGcHandle* self, IOutputterInterop t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static OutputInstallerGcHandle* SetOutputInstallerTarget(OutputInstallerGcHandle* self, IOutputInstallerInterop t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static WindowUtilGcHandle* SetWindowUtilTarget(WindowUtilGcHandle* self, IWindowUtil t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static FeatureSwitchGcHandle* SetFeatureSwitchTarget(FeatureSwitchGcHandle* self, IFeatureSwitch t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static DotNetAppUtilsGcHandle* SetDotNetAppUtilsTarget(DotNetAppUtilsGcHandle* self, IDotNetAppUtils t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static AboutDialogGcHandle* SetAboutDialogTarget(AboutDialogGcHandle* self, IAboutDialog t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static RegistryConfigGcHandle* SetRegistryConfigTarget(RegistryConfigGcHandle* self, IRegistryConfig t)
    {
        IntPtr ptrJ = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)ptrJ;
        handle.Target = t;

        return self;
    }

    internal unsafe static void ReplaceOutputter(MsclrSupport.DelegateHolder* self, IOutputterInterop _new_ptr)
    {
        if (GetOutputterFromHandle((OutputterGcHandle*)self) != _new_ptr)
        {
            if (GetOutputterFromHandle((OutputterGcHandle*)self) != null)
            {
                IDisposable disposable = GetOutputterFromHandle((OutputterGcHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetOutputterTarget((OutputterGcHandle*)self, _new_ptr);
        }
    }
    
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

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasShareHistory(MsclrSupport.ReferenceHolder* b)
    {
        return GetShareHistoryFromHandle((ShareHistoryGcHandle*)b) != null;
    }

    [SecuritySafeCritical]
    internal unsafe static IShareHistoryInterop GetShareHistoryFromHandle(ShareHistoryGcHandle* b)
    {
        IntPtr num = new IntPtr(*(long*)b);
        GCHandle handle = (GCHandle)num;
        return (IShareHistoryInterop)handle.Target;
    }

    internal unsafe static MsclrSupport.ReferenceHolder* AssignShareHistory(MsclrSupport.ReferenceHolder* self, IShareHistoryInterop _right)
    {
        ReplaceShareHistory(self, _right);
        return self;
    }

    internal unsafe static ShareHistoryGcHandle* AllocShareHistoryHandle(ShareHistoryGcHandle* self, IShareHistoryInterop t)
    {
        IntPtr ptrJ = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = ptrJ.ToInt64();

        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeShareHistoryHandle(ShareHistoryGcHandle* self)
    {
        IntPtr num = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)num;
        handle.Free();
        *(long*)self = 0L;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasToaster(MsclrSupport.InteriorPtrHolder* b)
    {
        return GetToasterFromHandle((ToasterGcHandle*)b) != null;
    }

    [SecuritySafeCritical]
    internal unsafe static IToasterInterop GetToasterFromHandle(ToasterGcHandle* b)
    {
        IntPtr num = new IntPtr(*(long*)b);
        GCHandle handle = (GCHandle)num;
        return (IToasterInterop)handle.Target;
    }

    internal unsafe static MsclrSupport.InteriorPtrHolder* AssignToaster(MsclrSupport.InteriorPtrHolder* self, IToasterInterop _right)
    {
        ReplaceToaster(self, _right);
        return self;
    }

    internal unsafe static ToasterGcHandle* AllocToasterHandle(ToasterGcHandle* self, IToasterInterop t)
    {
        IntPtr ptrJ = (IntPtr)GCHandle.Alloc(t);
        *(long*)self = ptrJ.ToInt64();

        return self;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeToasterHandle(ToasterGcHandle* self)
    {
        IntPtr num = new IntPtr(*(long*)self);
        GCHandle handle = (GCHandle)num;
        handle.Free();
        *(long*)self = 0L;
    }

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

    internal unsafe static MsclrSupport.ObjectHolder* AssignRegistryConfig(MsclrSupport.ObjectHolder* self, IRegistryConfig _right)
    {
        ReplaceRegistryConfig(self, _right);
        return self;
    }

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

    internal unsafe static GeneratedClasses.CProgramOutputSettings* ToNativeProgramOutputSettings(ProgramOutputSettings source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CProgramOutputSettings* seekTarget = (GeneratedClasses.CProgramOutputSettings*)@new(40U);
        bool flag = false;
        GeneratedClasses.CProgramOutputSettings* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = glo(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 40U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static ProgramOutputSettings ToManagedProgramOutputSettings(GeneratedClasses.CProgramOutputSettings* source)
    {
        if (source == null)
        {
            return null;
        }

        ProgramOutputSettings target = new ProgramOutputSettings();
        return CopyToManaged(source, target);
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

    internal unsafe static GeneratedClasses.CEffectSettingsPageCurl* ToNativeEffectSettingsPageCurl(EffectSettingsPageCurl source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsPageCurl* seekTarget = (GeneratedClasses.CEffectSettingsPageCurl*)
                                                                @new(24U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsPageCurl* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gma(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 24U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static GeneratedClasses.CEffectSettingsPerspectiveShear* ToNativeEffectSettingsPerspectiveShear(EffectSettingsPerspectiveShear source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsPerspectiveShear* seekTarget = (GeneratedClasses.CEffectSettingsPerspectiveShear*)
                                                                       @new(88U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsPerspectiveShear* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gme(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 88U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectSettingsPerspectiveShear ToManagedEffectSettingsPerspectiveShear(GeneratedClasses.CEffectSettingsPerspectiveShear* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectSettingsPerspectiveShear target = new EffectSettingsPerspectiveShear();
        return CopyToManaged(source, target);
    }


    internal unsafe static GeneratedClasses.CEffectSettingsSpotlightMagnify* ToNativeEffectSettingsSpotlightMagnify(EffectSettingsSpotlightMagnify source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsSpotlightMagnify* seekTarget = (GeneratedClasses.CEffectSettingsSpotlightMagnify*)
                                                                       @new(64U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsSpotlightMagnify* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gmi(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 64U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectSettingsSpotlightMagnify ToManagedEffectSettingsSpotlightMagnify(GeneratedClasses.CEffectSettingsSpotlightMagnify* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectSettingsSpotlightMagnify target = new EffectSettingsSpotlightMagnify();
        return CopyToManaged(source, target);
    }


    internal unsafe static GeneratedClasses.CInteropColor* ToNativeInteropColor(InteropColor source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CInteropColor* seekTarget = (GeneratedClasses.CInteropColor*)@new(24U);
        bool flag = false;
        GeneratedClasses.CInteropColor* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gmm(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 24U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static InteropColor ToManagedInteropColor(GeneratedClasses.CInteropColor* source)
    {
        if (source == null)
        {
            return null;
        }

        InteropColor target = new InteropColor();
        return CopyToManaged(source, target);
    }

    internal unsafe static GeneratedClasses.CEffectSettingsBorder* ToNativeEffectSettingsBorder(EffectSettingsBorder source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsBorder* seekTarget = (GeneratedClasses.CEffectSettingsBorder*)@new(88U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsBorder* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gmq(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 88U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectSettingsBorder ToManagedEffectSettingsBorder(GeneratedClasses.CEffectSettingsBorder* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectSettingsBorder target = new EffectSettingsBorder();
        return CopyToManaged(source, target);
    }

    internal unsafe static GeneratedClasses.CEffectSettingsCaption* ToNativeEffectSettingsCaption(EffectSettingsCaption source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsCaption* seekTarget = (GeneratedClasses.CEffectSettingsCaption*)@new(88U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsCaption* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gmu(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 88U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectSettingsCaption ToManagedEffectSettingsCaption(GeneratedClasses.CEffectSettingsCaption* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectSettingsCaption target = new EffectSettingsCaption();
        return CopyToManaged(source, target);
    }


    internal unsafe static GeneratedClasses.CCaptionOptions* ToNativeCaptionOptions(CaptionOptions source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CCaptionOptions* seekTarget = (GeneratedClasses.CCaptionOptions*)@new(136U);
        bool flag = false;
        GeneratedClasses.CCaptionOptions* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gmy(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 136U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static CaptionOptions ToManagedCaptionOptions(GeneratedClasses.CCaptionOptions* source)
    {
        if (source == null)
        {
            return null;
        }

        CaptionOptions target = new CaptionOptions();
        return CopyToManaged(source, target);
    }


    internal unsafe static GeneratedClasses.CEffectSettingsColorAdjustment* ToNativeEffectSettingsColorAdjustment(EffectSettingsColorAdjustment source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsColorAdjustment* seekTarget = (GeneratedClasses.CEffectSettingsColorAdjustment*)
                                                                      @new(56U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsColorAdjustment* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gnc(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 56U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectSettingsColorAdjustment ToManagedEffectSettingsColorAdjustment(GeneratedClasses.CEffectSettingsColorAdjustment* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectSettingsColorAdjustment target = new EffectSettingsColorAdjustment();
        return CopyToManaged(source, target);
    }


    internal unsafe static GeneratedClasses.CEffectSettingsColorReplacement* ToNativeEffectSettingsColorReplacement(EffectSettingsColorReplacement source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsColorReplacement* seekTarget = (GeneratedClasses.CEffectSettingsColorReplacement*)
                                                                       @new(40U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsColorReplacement* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gng(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 40U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectSettingsColorReplacement ToManagedEffectSettingsColorReplacement(GeneratedClasses.CEffectSettingsColorReplacement* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectSettingsColorReplacement target = new EffectSettingsColorReplacement();
        return CopyToManaged(source, target);
    }

    internal unsafe static GeneratedClasses.CEffectColorReplacement* ToNativeEffectColorReplacement(EffectColorReplacement source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectColorReplacement* seekTarget = (GeneratedClasses.CEffectColorReplacement*)@new(56U);
        bool flag = false;
        GeneratedClasses.CEffectColorReplacement* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gnk(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 56U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectColorReplacement ToManagedEffectColorReplacement(GeneratedClasses.CEffectColorReplacement* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectColorReplacement target = new EffectColorReplacement();
        return CopyToManaged(source, target);
    }


    internal unsafe static GeneratedClasses.CEffectSettingsEdge* ToNativeEffectSettingsEdge(EffectSettingsEdge source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsEdge* seekTarget = (GeneratedClasses.CEffectSettingsEdge*)@new(104U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsEdge* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gno(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 104U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectSettingsEdge ToManagedEffectSettingsEdge(GeneratedClasses.CEffectSettingsEdge* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectSettingsEdge target = new EffectSettingsEdge();
        return CopyToManaged(source, target);
    }

    internal unsafe static GeneratedClasses.CEffectSettingsFilter* ToNativeEffectSettingsFilter(EffectSettingsFilter source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsFilter* seekTarget = (GeneratedClasses.CEffectSettingsFilter*)@new(24U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsFilter* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gns(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 24U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static GeneratedClasses.CEffectSettingsRotation* ToNativeEffectSettingsRotation(EffectSettingsRotation source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsRotation* seekTarget = (GeneratedClasses.CEffectSettingsRotation*)@new(24U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsRotation* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gnw(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 24U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static GeneratedClasses.CEffectSettingsScale* ToNativeEffectSettingsScale(EffectSettingsScale source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsScale* seekTarget = (GeneratedClasses.CEffectSettingsScale*)@new(40U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsScale* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = goa(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 40U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectSettingsScale ToManagedEffectSettingsScale(GeneratedClasses.CEffectSettingsScale* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectSettingsScale target = new EffectSettingsScale();
        return CopyToManaged(source, target);
    }

    internal unsafe static GeneratedClasses.CEffectSettingsShadow* ToNativeEffectSettingsShadow(EffectSettingsShadow source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsShadow* seekTarget = (GeneratedClasses.CEffectSettingsShadow*)@new(48U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsShadow* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = goe(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 48U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectSettingsShadow ToManagedEffectSettingsShadow(GeneratedClasses.CEffectSettingsShadow* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectSettingsShadow target = new EffectSettingsShadow();
        return CopyToManaged(source, target);
    }

    internal unsafe static GeneratedClasses.CEffectSettingsTrim* ToNativeEffectSettingsTrim(EffectSettingsTrim source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsTrim* seekTarget = (GeneratedClasses.CEffectSettingsTrim*)@new(40U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsTrim* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = goi(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 40U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }

    internal unsafe static EffectSettingsTrim ToManagedEffectSettingsTrim(GeneratedClasses.CEffectSettingsTrim* source)
    {
        if (source == null)
        {
            return null;
        }

        EffectSettingsTrim target = new EffectSettingsTrim();
        return CopyToManaged(source, target);
    }

    internal unsafe static GeneratedClasses.CEffectSettingsWatermark* ToNativeEffectSettingsWatermark(EffectSettingsWatermark source)
    {
        if (source == null)
        {
            return null;
        }

        GeneratedClasses.CEffectSettingsWatermark* seekTarget = (GeneratedClasses.CEffectSettingsWatermark*)@new(88U);
        bool flag = false;
        GeneratedClasses.CEffectSettingsWatermark* tmp;
        try
        {
            if (seekTarget != null)
            {
                tmp = gom(seekTarget);
                flag = true;
            }
            else
            {
                tmp = null;
                flag = true;
            }
        }
        catch
        {
            if (!flag)
            {
                delete((void*)seekTarget, 88U);
            }
            throw;
        }
        return CopyToNative(source, tmp);
    }
}
