// The native side hands each wrapper its native interface; the wrapper holds it in a unique pointer
// and releases it once, on Dispose.

public partial class ManagedTrackerbirdControllerWrapper
{
    /// <summary>
    /// Module1.@new(8) supplies an eight-byte native block, and the constructor writes the native
    /// interface pointer into it, so _interface refers to a block whose single pointer slot is that
    /// interface.
    /// </summary>
    internal unsafe ManagedTrackerbirdControllerWrapper(GeneratedClasses.ITrackerbirdController* native)
    {
        _interface = (StdNative.NativeTrackerbirdController*)Module1.@new(8);
        *(GeneratedClasses.ITrackerbirdController**)_interface = native;
    }

    /// <summary>
    /// The _disposed check makes repeat calls skip every step, so neither the release nor the
    /// delete runs a second time.
    /// </summary>
    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            // The pointer is read out of the block before the block is deleted on the next line;
            // deleting first would leave nothing valid to read it from.
            Module1.ReleaseTrackerbirdController(null, Module1.ReadTrackerbirdControllerPointer(_interface));
            // The size given to delete is the same 8 used for the allocation in the constructor.
            Module1.@delete(_interface, 8);
            // Nulling the field and then setting _disposed leaves the wrapper with no pointer into
            // freed memory.
            _interface = null;
            _disposed = true;
        }
    }
}

public partial class ManagedProgramOutputManagerControllerWrapper
{
    /// <summary>
    /// Same eight-byte block layout as the other wrappers, holding the
    /// IProgramOutputManagerController pointer.
    /// </summary>
    internal unsafe ManagedProgramOutputManagerControllerWrapper(GeneratedClasses.IProgramOutputManagerController* native)
    {
        _interface = (StdNative.NativeProgramOutputManagerController*)Module1.@new(8);
        *(GeneratedClasses.IProgramOutputManagerController**)_interface = native;
    }

    /// <summary>
    /// Releases through ReleaseProgramOutputManagerController, then deletes the eight-byte block;
    /// the _disposed flag turns later calls into no-ops.
    /// </summary>
    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            Module1.ReleaseProgramOutputManagerController(null, Module1.ReadProgramOutputManagerControllerPointer(_interface));
            Module1.@delete(_interface, 8);
            _interface = null;
            _disposed = true;
        }
    }
}

public partial class ManagedFeatureSwitchControllerWrapper
{
    /// <summary>
    /// Stores the IFeatureSwitchController pointer in an eight-byte block typed as
    /// FeatureSwitchControllerSlot.
    /// </summary>
    internal unsafe ManagedFeatureSwitchControllerWrapper(GeneratedClasses.IFeatureSwitchController* native)
    {
        _interface = (StdNative.FeatureSwitchControllerSlot*)Module1.@new(8);
        *(GeneratedClasses.IFeatureSwitchController**)_interface = native;
    }

    /// <summary>
    /// Read, release, delete and clear run in the same order as in the other wrappers, guarded by
    /// _disposed.
    /// </summary>
    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            Module1.ReleaseFeatureSwitchController(null, Module1.ReadFeatureSwitchControllerPointer(_interface));
            Module1.@delete(_interface, 8);
            _interface = null;
            _disposed = true;
        }
    }
}

public partial class ManagedIdentityControllerWrapper
{
    /// <summary>
    /// Puts the IIdentityController pointer in an eight-byte IdentityControllerSlot block.
    /// </summary>
    internal unsafe ManagedIdentityControllerWrapper(GeneratedClasses.IIdentityController* native)
    {
        _interface = (StdNative.IdentityControllerSlot*)Module1.@new(8);
        *(GeneratedClasses.IIdentityController**)_interface = native;
    }

    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            // ReadIdentityControllerPointer reads from _interface, so this call must come before
            // the delete below.
            Module1.ReleaseIdentityController(null, Module1.ReadIdentityControllerPointer(_interface));
            Module1.@delete(_interface, 8);
            _interface = null;
            _disposed = true;
        }
    }
}

public partial class ManagedAppUtilsControllerWrapper
{
    /// <summary>
    /// Puts the IAppUtilsController pointer in an eight-byte AppUtilsControllerSlot block.
    /// </summary>
    internal unsafe ManagedAppUtilsControllerWrapper(GeneratedClasses.IAppUtilsController* native)
    {
        _interface = (StdNative.AppUtilsControllerSlot*)Module1.@new(8);
        *(GeneratedClasses.IAppUtilsController**)_interface = native;
    }

    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            // The app-utils interface is released first, then its block is deleted with the
            // allocation size of 8.
            Module1.ReleaseAppUtilsController(null, Module1.ReadAppUtilsControllerPointer(_interface));
            Module1.@delete(_interface, 8);
            _interface = null;
            _disposed = true;
        }
    }
}

public partial class ManagedIPCNotifyControllerWrapper
{
    /// <summary>
    /// Puts the IIPCNotifyController pointer in an eight-byte IPCNotifyControllerSlot block.
    /// </summary>
    internal unsafe ManagedIPCNotifyControllerWrapper(GeneratedClasses.IIPCNotifyController* native)
    {
        _interface = (StdNative.IPCNotifyControllerSlot*)Module1.@new(8);
        *(GeneratedClasses.IIPCNotifyController**)_interface = native;
    }

    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            // Reads the stored pointer and hands it to ReleaseIpcNotifyController with a null
            // first argument, as the other wrappers do.
            Module1.ReleaseIpcNotifyController(null, Module1.ReadIPCNotifyControllerPointer(_interface));
            Module1.@delete(_interface, 8);
            _interface = null;
            _disposed = true;
        }
    }
}

public partial class ManagedRedirectWrapper
{
    /// <summary>
    /// Puts the IRedirect pointer in an eight-byte NativeRedirect block.
    /// </summary>
    internal unsafe ManagedRedirectWrapper(GeneratedClasses.IRedirect* native)
    {
        _interface = (StdNative.NativeRedirect*)Module1.@new(8);
        *(GeneratedClasses.IRedirect**)_interface = native;
    }

    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            // The redirect interface is released before its holding block is freed.
            Module1.ReleaseRedirect(null, Module1.ReadRedirectPointer(_interface));
            Module1.@delete(_interface, 8);
            _interface = null;
            _disposed = true;
        }
    }
}

public partial class ManagedOutputControllerWrapper
{
    /// <summary>
    /// Puts the IOutputController pointer in an eight-byte NativeOutputController block.
    /// </summary>
    internal unsafe ManagedOutputControllerWrapper(GeneratedClasses.IOutputController* native)
    {
        _interface = (StdNative.NativeOutputController*)Module1.@new(8);
        *(GeneratedClasses.IOutputController**)_interface = native;
    }

    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            // Same release-then-delete order, so the pointer is read while the block still exists.
            Module1.ReleaseOutputController(null, Module1.ReadOutputControllerPointer(_interface));
            Module1.@delete(_interface, 8);
            _interface = null;
            _disposed = true;
        }
    }
}

public partial class ManagedImportControllerWrapper
{
    /// <summary>
    /// Puts the IImportController pointer in an eight-byte ImportControllerSlot block.
    /// </summary>
    internal unsafe ManagedImportControllerWrapper(GeneratedClasses.IImportController* native)
    {
        _interface = (StdNative.ImportControllerSlot*)Module1.@new(8);
        *(GeneratedClasses.IImportController**)_interface = native;
    }

    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            // Releases the import controller, after which the block and the field are cleared.
            Module1.ReleaseImportController(null, Module1.ReadImportControllerPointer(_interface));
            Module1.@delete(_interface, 8);
            _interface = null;
            _disposed = true;
        }
    }
}

public partial class ManagedBuiltInOutputHandlerWrapper
{
    /// <summary>
    /// Puts the IBuiltInOutputHandler pointer in an eight-byte BuiltInOutputHandlerSlot block.
    /// </summary>
    internal unsafe ManagedBuiltInOutputHandlerWrapper(GeneratedClasses.IBuiltInOutputHandler* native)
    {
        _interface = (StdNative.BuiltInOutputHandlerSlot*)Module1.@new(8);
        *(GeneratedClasses.IBuiltInOutputHandler**)_interface = native;
    }

    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            // Releases the built-in output handler; the _disposed guard keeps a second call from
            // deleting the block again.
            Module1.ReleaseBuiltInOutputHandler(null, Module1.ReadBuiltInOutputHandlerPointer(_interface));
            Module1.@delete(_interface, 8);
            _interface = null;
            _disposed = true;
        }
    }
}

public partial class ManagedAboutDialogControllerWrapper
{
    /// <summary>
    /// Puts the IAboutDialogController pointer in an eight-byte AboutDialogControllerSlot block.
    /// </summary>
    internal unsafe ManagedAboutDialogControllerWrapper(GeneratedClasses.IAboutDialogController* native)
    {
        _interface = (StdNative.AboutDialogControllerSlot*)Module1.@new(8);
        *(GeneratedClasses.IAboutDialogController**)_interface = native;
    }

    private unsafe void ReleaseInterface()
    {
        if (!_disposed)
        {
            // Releases the about-dialog controller, then deletes the 8-byte block and marks the
            // wrapper disposed.
            Module1.ReleaseAboutDialogController(null, Module1.ReadAboutDialogControllerPointer(_interface));
            Module1.@delete(_interface, 8);
            _interface = null;
            _disposed = true;
        }
    }
}
