// Stand-in for the native editor host of StdNative (not rebuilt): its generated native classes.
// Data classes are value types of the sizes Module1 allocates, a vtable slot first; the fields are
// those the settings conversion fills. Interfaces, wrappers and releasers are opaque native objects.
using System.Runtime.InteropServices;
using ATL;
using StdNative;

namespace GeneratedEnums.Direction
{
    public enum Direction { Left, Top, Right, Bottom }
}

namespace GeneratedClasses
{
    using GeneratedEnums.Direction;

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    public struct CProgramOutputSettings { private long _vtable; public AtlStringSource OutputId; public AtlStringSource DisplayName; public byte Enabled; }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct CEffectSettings { private long _vtable; }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct CInteropColor { private long _vtable; public int A, R, G, B; }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct CEffectSettingsPageCurl { private long _vtable; public Direction Corner; public int CurlSize; }

    [StructLayout(LayoutKind.Sequential, Size = 88)]
    public struct CEffectSettingsPerspectiveShear { private long _vtable; public double Perspective; public double Shear; public Direction Corner; }

    [StructLayout(LayoutKind.Sequential, Size = 64)]
    public struct CEffectSettingsSpotlightMagnify { private long _vtable; public double Magnification; public int Opacity; }

    [StructLayout(LayoutKind.Sequential, Size = 88)]
    public unsafe struct CEffectSettingsBorder { private long _vtable; public int Width; public CInteropColor* Color; }

    [StructLayout(LayoutKind.Sequential, Size = 88)]
    public unsafe struct CEffectSettingsCaption { private long _vtable; public AtlStringSource Text; public CCaptionOptions* Options; }

    [StructLayout(LayoutKind.Sequential, Size = 136)]
    public unsafe struct CCaptionOptions { private long _vtable; public AtlStringSource FontName; public int FontSize; public byte Bold; public CInteropColor* TextColor; }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    public struct CEffectSettingsColorAdjustment { private long _vtable; public int Brightness, Contrast, Hue, Saturation; }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    public struct CEffectSettingsColorReplacement { private long _vtable; public ColorReplacementBlockVector Replacements; }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    public unsafe struct CEffectColorReplacement { private long _vtable; public CInteropColor* From; public CInteropColor* To; public int Tolerance; }

    [StructLayout(LayoutKind.Sequential, Size = 104)]
    public struct CEffectSettingsEdge { private long _vtable; public DirectionVector Sides; public int Size; }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct CEffectSettingsFilter { private long _vtable; public int FilterType; public int Strength; }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct CEffectSettingsRotation { private long _vtable; public double Angle; }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    public struct CEffectSettingsScale { private long _vtable; public int Width; public int Height; public byte KeepAspectRatio; }

    [StructLayout(LayoutKind.Sequential, Size = 48)]
    public struct CEffectSettingsShadow { private long _vtable; public Direction Position; public int Size; public int Opacity; }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    public struct CEffectSettingsTrim { private long _vtable; public int Left, Top, Right, Bottom; }

    [StructLayout(LayoutKind.Sequential, Size = 88)]
    public struct CEffectSettingsWatermark { private long _vtable; public AtlStringSource ImagePath; public int Opacity; public Direction Position; }

    [StructLayout(LayoutKind.Sequential, Size = 64)]
    public struct CDocumentInfo { private long _vtable; public AtlStringSource FilePath; public AtlStringSource Title; public int Width; public int Height; }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    public struct CStringListContainer { private long _vtable; public StringSlotVector Items; }

    // native interfaces: an object whose first field is its vtable, then its reference count (NativeHost.cs)
    public struct IAboutDialog { private long _vtable; }
    public struct IAboutDialogController { private long _vtable; }
    public struct IAppUtilsController { private long _vtable; }
    public struct IBuiltInOutputHandler { private long _vtable; }
    public struct IDotNetAppUtils { private long _vtable; }
    public struct IFeatureSwitch { private long _vtable; }
    public struct IFeatureSwitchController { private long _vtable; }
    public struct IIPCNotifyController { private long _vtable; }
    public struct IIdentityController { private long _vtable; }
    public struct IImportController { private long _vtable; }
    public struct IOutputController { private long _vtable; }
    public struct IOutputIdProvider { private long _vtable; }
    public struct IOutputInstallerInterop { private long _vtable; }
    public struct IOutputManagerInterop { private long _vtable; }
    public struct IOutputterInterop { private long _vtable; }
    public struct IProgramOutputManagerController { private long _vtable; }
    public struct IRedirect { private long _vtable; }
    public struct IRegistryConfig { private long _vtable; }
    public struct IShareHistoryInterop { private long _vtable; }
    public struct ISharingStateInterop { private long _vtable; }
    public struct IToasterInterop { private long _vtable; }
    public struct ITrackerbirdController { private long _vtable; }
    public struct IWindowUtil { private long _vtable; }

    // native wrappers around the managed interfaces, and the deleters of unique pointers
    public struct CAboutDialogWrapper { private long _vtable; }
    public struct CDotNetAppUtilsWrapper { private long _vtable; }
    public struct CFeatureSwitchWrapper { private long _vtable; }
    public struct COutputIdProviderWrapper { private long _vtable; }
    public struct COutputInstallerInteropWrapper { private long _vtable; }
    public struct COutputManagerInteropWrapper { private long _vtable; }
    public struct COutputterInteropWrapper { private long _vtable; }
    public struct CRegistryConfigWrapper { private long _vtable; }
    public struct CShareHistoryInteropWrapper { private long _vtable; }
    public struct CSharingStateInteropWrapper { private long _vtable; }
    public struct CToasterInteropWrapper { private long _vtable; }
    public struct CWindowUtilWrapper { private long _vtable; }
    public struct AboutDialogControllerReleaser { }
    public struct AppUtilsControllerReleaser { }
    public struct BuiltInOutputHandlerReleaser { }
    public struct FeatureSwitchControllerReleaser { }
    public struct IdentityControllerReleaser { }
    public struct ImportControllerReleaser { }
    public struct IpcNotifyControllerReleaser { }
    public struct OutputControllerReleaser { }
    public struct ProgramOutputManagerControllerReleaser { }
    public struct RedirectReleaser { }
    public struct TrackerbirdControllerReleaser { }
}
