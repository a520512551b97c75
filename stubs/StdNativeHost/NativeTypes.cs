// Stand-in for the native editor host of StdNative (not rebuilt): the C++ standard-library,
// ATL/COM and msclr value types that the interop layer reaches through pointers. Each is a plain
// value type of the size the code implies; it holds raw bytes that the functions in NativeHost.cs read.
global using OutputManagerHandle = MsclrSupport.StringPinHolder;
global using ShareHistoryGcHandle = MsclrSupport.ReferenceHolder;
global using ToasterGcHandle = MsclrSupport.InteriorPtrHolder;
global using OutputIdProviderGcHandle = MsclrSupport.SafeHandleHolder;
global using SharingStateGcHandle = MsclrSupport.TrackingHandleHolder;
global using OutputterGcHandle = MsclrSupport.DelegateHolder;
global using OutputInstallerGcHandle = MsclrSupport.ArrayPinHolder;
global using WindowUtilGcHandle = MsclrSupport.ConstrainedHolder;
global using FeatureSwitchGcHandle = MsclrSupport.PinHolder;
global using DotNetAppUtilsGcHandle = MsclrSupport.BoxHolder;
global using AboutDialogGcHandle = MsclrSupport.HandleHolder;
global using RegistryConfigGcHandle = MsclrSupport.ObjectHolder;
global using gv = MsclrSupport.GcHandleWrapper;
global using MessageBoxHandleRoot = MsclrSupport.NativeBridge;
using System.Runtime.InteropServices;

namespace StdNative
{
    // tags and empty allocators
    public struct ColorReplacementBlockAllocator { }
    public struct DirectionAllocator { }
    public struct DirectionAllocatorTraits { }
    public struct StringSlotAllocator { }
    public struct StringSlotAllocatorTraits { }
    public struct _Any_tag { }
    public struct _Container_base0 { }
    public struct _Nil { }
    public struct _Really_trivial_ptr_iterator_tag { }
    public struct ar { }
    public struct co { }
    public struct fg { }
    public struct fk { }
    public struct fn { }
    public struct fx { }
    public struct gb { }
    public struct gf { }
    // one pointer: iterators, unique pointers, interface slots and views
    public struct AboutBinding { private long _value; }
    public struct AboutBindingTag { private long _value; }
    public struct AboutBindingValue { private long _value; }
    public struct AboutDialogControllerSecondSlot { private long _value; }
    public struct AboutDialogControllerSlot { private long _value; }
    public struct AboutDialogSlot { private long _value; }
    public struct AboutMoveSlot { private long _value; }
    public struct AboutMoveSource { private long _value; }
    public struct AppUtilsControllerSecondSlot { private long _value; }
    public struct AppUtilsControllerSlot { private long _value; }
    public struct BuiltInOutputHandlerSecondSlot { private long _value; }
    public struct BuiltInOutputHandlerSlot { private long _value; }
    public struct CaptionOptionsPointer { private long _value; }
    public struct CaptionOptionsReader { private long _value; }
    public struct ColorReplacementReader { private long _value; }
    public struct DocumentInfoPointerSlot { private long _value; }
    public struct DocumentInfoSlot { private long _value; }
    public struct DotNetAppUtilsSlot { private long _value; }
    public struct DotNetBinding { private long _value; }
    public struct DotNetBindingTag { private long _value; }
    public struct DotNetBindingValue { private long _value; }
    public struct DotNetMoveSlot { private long _value; }
    public struct DotNetMoveSource { private long _value; }
    public struct EffectSettingsBorderPointer { private long _value; }
    public struct EffectSettingsBorderReader { private long _value; }
    public struct EffectSettingsShadowPointer { private long _value; }
    public struct EffectSettingsShadowReader { private long _value; }
    public struct FeatureMoveSlot { private long _value; }
    public struct FeatureMoveSource { private long _value; }
    public struct FeatureSwitchBinding { private long _value; }
    public struct FeatureSwitchBindingTag { private long _value; }
    public struct FeatureSwitchBindingValue { private long _value; }
    public struct FeatureSwitchControllerSecondSlot { private long _value; }
    public struct FeatureSwitchControllerSlot { private long _value; }
    public struct FeatureSwitchSlot { private long _value; }
    public struct IPCNotifyControllerSecondSlot { private long _value; }
    public struct IPCNotifyControllerSlot { private long _value; }
    public struct IdBinding { private long _value; }
    public struct IdBindingTag { private long _value; }
    public struct IdBindingValue { private long _value; }
    public struct IdMoveSlot { private long _value; }
    public struct IdMoveSource { private long _value; }
    public struct IdentityControllerSecondSlot { private long _value; }
    public struct IdentityControllerSlot { private long _value; }
    public struct ImportControllerSecondSlot { private long _value; }
    public struct ImportControllerSlot { private long _value; }
    public struct InstallerBinding { private long _value; }
    public struct InstallerBindingTag { private long _value; }
    public struct InstallerBindingValue { private long _value; }
    public struct InstallerMoveSlot { private long _value; }
    public struct InstallerMoveSource { private long _value; }
    public struct InteropColorPointer { private long _value; }
    public struct InteropColorReader { private long _value; }
    public struct LinkPointerA { private long _value; }
    public struct LinkPointerB { private long _value; }
    public struct LinkPointerC { private long _value; }
    public struct LinkPointerD { private long _value; }
    public struct LinkPointerE { private long _value; }
    public struct LinkPointerF { private long _value; }
    public struct LinkPointerG { private long _value; }
    public struct LinkPointerH { private long _value; }
    public struct LinkPointerI { private long _value; }
    public struct LinkPointerJ { private long _value; }
    public struct LinkPointerK { private long _value; }
    public struct ManagerBinding { private long _value; }
    public struct ManagerBindingTag { private long _value; }
    public struct ManagerBindingValue { private long _value; }
    public struct ManagerMoveSlot { private long _value; }
    public struct ManagerMoveSource { private long _value; }
    public struct NativeOutputController { private long _value; }
    public struct NativeProgramOutputManagerController { private long _value; }
    public struct NativeRedirect { private long _value; }
    public struct NativeTrackerbirdController { private long _value; }
    public struct OutputControllerSecondSlot { private long _value; }
    public struct OutputIdProviderSlot { private long _value; }
    public struct OutputInstallerSlot { private long _value; }
    public struct OutputManagerSlot { private long _value; }
    public struct OutputterBinding { private long _value; }
    public struct OutputterBindingTag { private long _value; }
    public struct OutputterBindingValue { private long _value; }
    public struct OutputterMoveSlot { private long _value; }
    public struct OutputterMoveSource { private long _value; }
    public struct OutputterSlot { private long _value; }
    public struct ProgramOutputManagerControllerSecondSlot { private long _value; }
    public struct RawViewAlphaSource { private long _value; }
    public struct RawViewBetaSource { private long _value; }
    public struct RawViewDeltaSource { private long _value; }
    public struct RawViewEpsilonSource { private long _value; }
    public struct RawViewEtaSource { private long _value; }
    public struct RawViewGammaSource { private long _value; }
    public struct RawViewIotaSource { private long _value; }
    public struct RawViewKappaSource { private long _value; }
    public struct RawViewLambdaSource { private long _value; }
    public struct RawViewThetaSource { private long _value; }
    public struct RawViewZetaSource { private long _value; }
    public struct RedirectSecondSlot { private long _value; }
    public struct RegistryConfigBinding { private long _value; }
    public struct RegistryConfigBindingTag { private long _value; }
    public struct RegistryConfigBindingValue { private long _value; }
    public struct RegistryConfigSlot { private long _value; }
    public struct RegistryMoveSlot { private long _value; }
    public struct RegistryMoveSource { private long _value; }
    public struct ShareHistoryBinding { private long _value; }
    public struct ShareHistoryBindingTag { private long _value; }
    public struct ShareHistoryBindingValue { private long _value; }
    public struct ShareHistoryMoveSlot { private long _value; }
    public struct ShareHistoryMoveSource { private long _value; }
    public struct ShareHistorySlot { private long _value; }
    public struct SharingBinding { private long _value; }
    public struct SharingBindingTag { private long _value; }
    public struct SharingBindingValue { private long _value; }
    public struct SharingMoveSlot { private long _value; }
    public struct SharingMoveSource { private long _value; }
    public struct SharingStateSlot { private long _value; }
    public struct ToasterBinding { private long _value; }
    public struct ToasterBindingTag { private long _value; }
    public struct ToasterBindingValue { private long _value; }
    public struct ToasterMoveSlot { private long _value; }
    public struct ToasterMoveSource { private long _value; }
    public struct ToasterSlot { private long _value; }
    public struct TrackerbirdControllerSecondSlot { private long _value; }
    public struct ViewOfAboutDialog { private long _value; }
    public struct ViewOfAboutDialogInterface { private long _value; }
    public struct ViewOfDotNetAppUtils { private long _value; }
    public struct ViewOfDotNetAppUtilsWrapper { private long _value; }
    public struct ViewOfFeatureSwitch { private long _value; }
    public struct ViewOfFeatureSwitchWrapper { private long _value; }
    public struct ViewOfOutputIdProvider { private long _value; }
    public struct ViewOfOutputIdProviderSlots { private long _value; }
    public struct ViewOfOutputInstallerInterop { private long _value; }
    public struct ViewOfOutputInstallerWrapper { private long _value; }
    public struct ViewOfOutputManager { private long _value; }
    public struct ViewOfOutputManagerInterface { private long _value; }
    public struct ViewOfOutputterInterop { private long _value; }
    public struct ViewOfOutputterWrapper { private long _value; }
    public struct ViewOfRegistryConfig { private long _value; }
    public struct ViewOfRegistryConfigWrapper { private long _value; }
    public struct ViewOfShareHistoryInterop { private long _value; }
    public struct ViewOfShareHistoryWrapper { private long _value; }
    public struct ViewOfSharingStateInterop { private long _value; }
    public struct ViewOfSharingStateWrapper { private long _value; }
    public struct ViewOfToasterInterop { private long _value; }
    public struct ViewOfToasterWrapper { private long _value; }
    public struct ViewOfWindowUtil { private long _value; }
    public struct ViewOfWindowUtilWrapper { private long _value; }
    public struct WindowMoveSlot { private long _value; }
    public struct WindowMoveSource { private long _value; }
    public struct WindowUtilBinding { private long _value; }
    public struct WindowUtilBindingTag { private long _value; }
    public struct WindowUtilBindingValue { private long _value; }
    public struct WindowUtilSlot { private long _value; }
    public struct ev { private long _value; }
    public struct ew { private long _value; }
    public struct ex { private long _value; }
    // two pointers: a shared pointer block
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct ColorReplacementBlock { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct fp { private long _value; }
    // three pointers: vectors {first, last, end}
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct ColorReplacementBlockVector { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct DirectionVector { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct PairHolder { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct PairSlot { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct Sequence { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct SequenceBuffer { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct StringSlotVector { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct ez { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct fa { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct fb { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct fj { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct fm { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct fq { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct fy { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct gc { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct gd { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct gg { private long _value; }
    // a callable object (std::function): its first pointer is a GCHandle to a managed delegate
    [StructLayout(LayoutKind.Sequential, Size = 64)] public struct NativeCallbackVoidVoidHolder { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 64)] public struct NativeCallbackVoidWstring { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 64)] public struct NativeCallbackVoidWstringHolder { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 64)] public struct NativeCallbackVoidWstringWstring { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 64)] public struct NativeCallbackWstringInt { private long _value; }
    [StructLayout(LayoutKind.Sequential, Size = 64)] public struct NativeCallbackWstringWstringHolder { private long _value; }
}

namespace ATL
{
    // CString: a pointer to UTF-16 characters that follow an int length (see NativeHost.cs)
    public unsafe struct AtlStringSource { internal char* _chars; }
}

namespace MsclrSupport
{
    // gcroot<T>: one GCHandle
    public struct ArrayPinHolder { private long _value; }
    public struct BoxHolder { private long _value; }
    public struct ConstrainedHolder { private long _value; }
    public struct DelegateHolder { private long _value; }
    public struct GcHandleWrapper { private long _value; }
    public struct HandleHolder { private long _value; }
    public struct InteriorPtrHolder { private long _value; }
    public struct NativeBridge { private long _value; }
    public struct ObjectHolder { private long _value; }
    public struct PinHolder { private long _value; }
    public struct ReferenceHolder { private long _value; }
    public struct SafeHandleHolder { private long _value; }
    public struct StringPinHolder { private long _value; }
    public struct TrackingHandleHolder { private long _value; }
}

namespace MsclrSupport.interop.details
{
    public struct MarshalContext { private long _value; }
}

namespace SnagitCommonInterop
{
    public struct IScreencastInfoDialog { private long _vtable; }
    public struct IVersatileCustomMessageBox { private long _vtable; }
}

public struct MessageBoxProxyRoot { private long _value; }
public struct gw { private long _value; }
public struct CGarbageCollectionUtil { }
/// <summary>
/// OLE's VARIANT exposes its vt tag and value union as fields; in this stub it is 24 opaque bytes,
/// which are read only through Marshal in VariantCopy.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] public struct tagVARIANT { private long _value; }
/// <summary>
/// The real _variant_t clears its VARIANT in its destructor; this plain struct has no destructor,
/// so nothing is cleared when it goes away.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] public struct _variant_t { private long _value; }
