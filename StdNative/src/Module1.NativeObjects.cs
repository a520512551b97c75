/*
 * Converts data between native structures and managed objects through static helpers on one
 * partial class. Document info, string lists and watermark settings are copied through
 * CopyToNative and CopyToManaged. Native buffers for these come from @new, are constructed in
 * place, and go back to delete if construction throws. A managed message box and a message-box
 * delegate proxy are kept alive by GCHandle values stored in the first pointer-sized field of a
 * bridge or root, so each such slot is allocated, then read or retargeted, then freed, in that
 * order. The rest are thin pointer helpers: fixed-stride element addressing, reading the pointer
 * held at a holder's start, reinterpreting slot and binding types, and null-checked release or
 * destroy forwards.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// A null native pointer yields null. Otherwise a fresh managed watermark settings object is
    /// handed to CopyToManaged together with source, and whatever that call returns becomes the
    /// result.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.EffectVms.EffectSettingsWatermark ToManagedEffectSettingsWatermark(GeneratedClasses.CEffectSettingsWatermark* source)
    {
        if (source == null)
        {
            return null;
        }
        return CopyToManaged(source, new SnagitCommonDotNet.EffectVms.EffectSettingsWatermark());
    }

    internal static unsafe GeneratedClasses.CDocumentInfo* ToNativeDocumentInfo(SnagitCommonDotNet.Outputs.DocumentInfo source)
    {
        if (ReferenceEquals(source, null))
        {
            return null;
        }
        // The byte count given to @new must stay equal to the one handed to delete in the finally
        // block, because both describe the same block.
        GeneratedClasses.CDocumentInfo* buffer = (GeneratedClasses.CDocumentInfo*)@new(64ul);
        // The flag turns true only after ConstructDocumentInfo returns. If the constructor throws,
        // the flag is still false, so the finally block frees the raw block while the exception
        // keeps propagating.
        bool constructed = false;
        GeneratedClasses.CDocumentInfo* target;
        try
        {
            // When @new returns null, no constructor runs and target is null; that null is still
            // passed on to CopyToNative.
            target = buffer != null ? ConstructDocumentInfo(buffer) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(buffer, 64ul);
            }
        }
        // The caller receives CopyToNative's return value, not target directly.
        return CopyToNative(source, target);
    }

    /// <summary>
    /// A null native pointer gives null. Otherwise a new managed DocumentInfo is filled by
    /// CopyToManaged, and that call's result is returned.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Outputs.DocumentInfo ToManagedDocumentInfo(GeneratedClasses.CDocumentInfo* source)
    {
        if (source == null)
        {
            return null;
        }
        return CopyToManaged(source, new SnagitCommonDotNet.Outputs.DocumentInfo());
    }

    /// <summary>
    /// Follows the same allocate, construct, then copy sequence as ToNativeDocumentInfo, but with a
    /// 32-byte block constructed by ConstructStringListContainer. Null input gives null, and a
    /// successful result is owned by the caller.
    /// </summary>
    internal static unsafe GeneratedClasses.CStringListContainer* ToNativeStringListContainer(SnagitCommonDotNet.Outputs.StringListContainer source)
    {
        if (ReferenceEquals(source, null))
        {
            return null;
        }
        // This size must match the delete call below for the same block.
        GeneratedClasses.CStringListContainer* buffer = (GeneratedClasses.CStringListContainer*)@new(32ul);
        bool constructed = false;
        GeneratedClasses.CStringListContainer* target;
        try
        {
            // A null buffer skips construction and leaves target null for CopyToNative.
            target = buffer != null ? ConstructStringListContainer(buffer) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(buffer, 32ul);
            }
        }
        // The native container is filled from the managed one, and CopyToNative's result is
        // returned.
        return CopyToNative(source, target);
    }

    /// <summary>
    /// Null maps to null. Otherwise a fresh managed StringListContainer is filled by CopyToManaged.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Outputs.StringListContainer ToManagedStringListContainer(GeneratedClasses.CStringListContainer* source)
    {
        if (source == null)
        {
            return null;
        }
        return CopyToManaged(source, new SnagitCommonDotNet.Outputs.StringListContainer());
    }

    /// <summary>
    /// Reads the storage start pointer kept in the vector's first pointer-sized field and adds
    /// position times 8 bytes. For example, position 3 gives the start plus 24 bytes. No bounds
    /// check is made, so position must be within the vector's elements before the result is
    /// dereferenced.
    /// </summary>
    internal static unsafe ATL.AtlStringSource* GetSlotAddress(StdNative.StringSlotVector* vector, ulong position)
    {
        return (ATL.AtlStringSource*)(*(byte**)vector + position * 8ul);
    }

    /// <summary>
    /// Uses the same addressing with a 4-byte stride per Direction entry. For example, position 5
    /// lands 20 bytes past the vector's storage start.
    /// </summary>
    internal static unsafe GeneratedEnums.Direction.Direction* GetEntryAddress(StdNative.DirectionVector* vector, ulong position)
    {
        return (GeneratedEnums.Direction.Direction*)(*(byte**)vector + position * 4ul);
    }

    /// <summary>
    /// Uses a 16-byte stride, so position 2 is 32 bytes past the storage start. Each block begins
    /// with the pointer that GetEffectColorReplacement reads.
    /// </summary>
    internal static unsafe StdNative.ColorReplacementBlock* GetBlockAddress(StdNative.ColorReplacementBlockVector* vector, ulong position)
    {
        return (StdNative.ColorReplacementBlock*)(*(byte**)vector + position * 16ul);
    }

    /// <summary>
    /// Returns the pointer held in the block's first field. Holder is dereferenced, so it must not
    /// be null, while the returned pointer may be null if null was stored there.
    /// </summary>
    internal static unsafe GeneratedClasses.CEffectColorReplacement* GetEffectColorReplacement(StdNative.ColorReplacementBlock* holder)
    {
        return *(GeneratedClasses.CEffectColorReplacement**)holder;
    }

    /// <summary>
    /// This and the other holder readers below read the pointer stored at the holder's address
    /// without checking either pointer; only the static types differ between them.
    /// </summary>
    internal static unsafe GeneratedClasses.CCaptionOptions* GetCaptionOptions(StdNative.CaptionOptionsPointer* holder)
    {
        return *(GeneratedClasses.CCaptionOptions**)holder;
    }

    internal static unsafe GeneratedClasses.CInteropColor* GetInteropColor(StdNative.InteropColorPointer* holder)
    {
        return *(GeneratedClasses.CInteropColor**)holder;
    }

    internal static unsafe GeneratedClasses.CEffectSettingsShadow* GetEffectSettingsShadow(StdNative.EffectSettingsShadowPointer* holder)
    {
        return *(GeneratedClasses.CEffectSettingsShadow**)holder;
    }

    internal static unsafe GeneratedClasses.CEffectSettingsBorder* GetEffectSettingsBorder(StdNative.EffectSettingsBorderPointer* holder)
    {
        return *(GeneratedClasses.CEffectSettingsBorder**)holder;
    }

    /// <summary>
    /// Performs the same read as GetEffectColorReplacement, taking a reader-typed holder instead of
    /// a block.
    /// </summary>
    internal static unsafe GeneratedClasses.CEffectColorReplacement* ReadEffectColorReplacement(StdNative.ColorReplacementReader* holder)
    {
        return *(GeneratedClasses.CEffectColorReplacement**)holder;
    }

    internal static unsafe void ClearSlotRange(StdNative.StringSlotVector* vector, ATL.AtlStringSource* first, ATL.AtlStringSource* last)
    {
    }

    internal static unsafe void ClearEntryRange(StdNative.DirectionVector* vector, GeneratedEnums.Direction.Direction* first, GeneratedEnums.Direction.Direction* last)
    {
    }

    internal static unsafe void ClearBlockRange(StdNative.ColorReplacementBlockVector* vector, StdNative.ColorReplacementBlock* first, StdNative.ColorReplacementBlock* last)
    {
    }

    /// <summary>
    /// Reads the caption options pointer from the start of a reader holder; the holder must be
    /// non-null.
    /// </summary>
    internal static unsafe GeneratedClasses.CCaptionOptions* ReadCaptionOptions(StdNative.CaptionOptionsReader* holder)
    {
        return *(GeneratedClasses.CCaptionOptions**)holder;
    }

    /// <summary>
    /// Reads the interop color pointer stored at the reader's address.
    /// </summary>
    internal static unsafe GeneratedClasses.CInteropColor* ReadInteropColor(StdNative.InteropColorReader* holder)
    {
        return *(GeneratedClasses.CInteropColor**)holder;
    }

    /// <summary>
    /// Reads the shadow settings pointer stored first in the reader.
    /// </summary>
    internal static unsafe GeneratedClasses.CEffectSettingsShadow* ReadEffectSettingsShadow(StdNative.EffectSettingsShadowReader* holder)
    {
        return *(GeneratedClasses.CEffectSettingsShadow**)holder;
    }

    /// <summary>
    /// Reads the border settings pointer stored first in the reader.
    /// </summary>
    internal static unsafe GeneratedClasses.CEffectSettingsBorder* ReadEffectSettingsBorder(StdNative.EffectSettingsBorderReader* holder)
    {
        return *(GeneratedClasses.CEffectSettingsBorder**)holder;
    }

    /// <summary>
    /// Gives back its argument unchanged; the same holds for the other Return helpers in this
    /// class.
    /// </summary>
    internal static unsafe ATL.AtlStringSource* ReturnSlotPointer(ATL.AtlStringSource* value)
    {
        return value;
    }

    internal static unsafe ATL.AtlStringSource* ReturnArgPointer(ATL.AtlStringSource* argument)
    {
        return argument;
    }

    /// <summary>
    /// Constructs one string slot at target from source through ConstructStringSlot, skipping the
    /// call when target is null. If ConstructStringSlot throws, the finally block hands target to
    /// delete before the exception continues. A null target sets the flag directly and never
    /// reaches that path.
    /// </summary>
    internal static unsafe void ConstructSlotRange(StdNative.StringSlotAllocator* allocator, ATL.AtlStringSource* target, ATL.AtlStringSource* source)
    {
        bool constructed = false;
        try
        {
            if (target != null)
            {
                ConstructStringSlot(target, source);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(target, target);
            }
        }
    }

    /// <summary>
    /// Returns the Direction pointer as passed, with no read or copy.
    /// </summary>
    internal static unsafe GeneratedEnums.Direction.Direction* ReturnEntryValue(GeneratedEnums.Direction.Direction* value)
    {
        return value;
    }

    internal static unsafe GeneratedEnums.Direction.Direction* ReturnEntryPointer(GeneratedEnums.Direction.Direction* pointer)
    {
        return pointer;
    }

    internal static unsafe GeneratedEnums.Direction.Direction* ReturnEntryArg(GeneratedEnums.Direction.Direction* argument)
    {
        return argument;
    }

    /// <summary>
    /// Copies one Direction value from source into target. A null target skips the copy, but a
    /// non-null target requires a readable source because source is dereferenced without a check.
    /// </summary>
    internal static unsafe void AssignEntry(StdNative.DirectionAllocator* allocator, GeneratedEnums.Direction.Direction* target, GeneratedEnums.Direction.Direction* source)
    {
        if (target != null)
        {
            *target = *source;
        }
    }

    /// <summary>
    /// Returns the block pointer itself; no element is touched.
    /// </summary>
    internal static unsafe StdNative.ColorReplacementBlock* ReturnBlockValue(StdNative.ColorReplacementBlock* value)
    {
        return value;
    }

    internal static unsafe StdNative.ColorReplacementBlock* ReturnBlockArg(StdNative.ColorReplacementBlock* argument)
    {
        return argument;
    }

    /// <summary>
    /// This and the next three helpers return the holder pointer they receive, giving a typed
    /// pointer back to the caller.
    /// </summary>
    internal static unsafe StdNative.CaptionOptionsPointer* ReturnCaptionOptionsArg(StdNative.CaptionOptionsPointer* argument)
    {
        return argument;
    }

    internal static unsafe StdNative.InteropColorPointer* ReturnInteropColorArg(StdNative.InteropColorPointer* argument)
    {
        return argument;
    }

    internal static unsafe StdNative.EffectSettingsShadowPointer* ReturnEffectSettingsShadowArg(StdNative.EffectSettingsShadowPointer* argument)
    {
        return argument;
    }

    internal static unsafe StdNative.EffectSettingsBorderPointer* ReturnEffectSettingsBorderArg(StdNative.EffectSettingsBorderPointer* argument)
    {
        return argument;
    }

    /// <summary>
    /// Passes the range bounds and destination to MoveSlotsUninitialized, with the vector's address
    /// reinterpreted as the allocator that call expects. The result is whatever
    /// MoveSlotsUninitialized returns; despite the method's name, no search happens here.
    /// </summary>
    internal static unsafe ATL.AtlStringSource* FindSlotInRange(StdNative.StringSlotVector* vector, ATL.AtlStringSource* first, ATL.AtlStringSource* last, ATL.AtlStringSource* destination)
    {
        return MoveSlotsUninitialized(first, last, destination, (StdNative.StringSlotAllocator*)vector);
    }

    /// <summary>
    /// Performs the same forward as FindSlotInRange for 16-byte color replacement blocks, via
    /// MoveBlocksUninitialized.
    /// </summary>
    internal static unsafe StdNative.ColorReplacementBlock* FindBlockInRange(StdNative.ColorReplacementBlockVector* vector, StdNative.ColorReplacementBlock* first, StdNative.ColorReplacementBlock* last, StdNative.ColorReplacementBlock* destination)
    {
        return MoveBlocksUninitialized(first, last, destination, (StdNative.ColorReplacementBlockAllocator*)vector);
    }

    /// <summary>
    /// Uses the same construct-or-release pattern as ConstructSlotRange, taking the allocator
    /// traits type. A null target is skipped, and a throw from ConstructStringSlot sends target to
    /// delete.
    /// </summary>
    internal static unsafe void ConstructSlotAt(StdNative.StringSlotAllocatorTraits* allocator, ATL.AtlStringSource* target, ATL.AtlStringSource* source)
    {
        bool constructed = false;
        try
        {
            if (target != null)
            {
                ConstructStringSlot(target, source);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(target, target);
            }
        }
    }

    /// <summary>
    /// Copies a single Direction value when target is non-null; source must then be readable.
    /// </summary>
    internal static unsafe void AssignEntryAt(StdNative.DirectionAllocatorTraits* allocator, GeneratedEnums.Direction.Direction* target, GeneratedEnums.Direction.Direction* source)
    {
        if (target != null)
        {
            *target = *source;
        }
    }

    /// <summary>
    /// Uses the same guarded construction as ConstructSlotAt: ConstructStringSlot runs only for a
    /// non-null target, and target is handed to delete if it throws.
    /// </summary>
    internal static unsafe void ConstructSlotCopy(StdNative.StringSlotAllocatorTraits* allocator, ATL.AtlStringSource* target, ATL.AtlStringSource* source)
    {
        bool constructed = false;
        try
        {
            if (target != null)
            {
                ConstructStringSlot(target, source);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(target, target);
            }
        }
    }

    /// <summary>
    /// Performs the same one-value Direction copy as AssignEntryAt, skipped for a null target.
    /// </summary>
    internal static unsafe void AssignEntryCopy(StdNative.DirectionAllocatorTraits* allocator, GeneratedEnums.Direction.Direction* target, GeneratedEnums.Direction.Direction* source)
    {
        if (target != null)
        {
            *target = *source;
        }
    }

    /// <summary>
    /// Returns tag as passed, without reading first or last.
    /// </summary>
    internal static unsafe StdNative._Really_trivial_ptr_iterator_tag* ReturnIteratorTag(StdNative._Really_trivial_ptr_iterator_tag* tag, GeneratedEnums.Direction.Direction** first, GeneratedEnums.Direction.Direction** last)
    {
        return tag;
    }

    /// <summary>
    /// Returns the block pointer as passed.
    /// </summary>
    internal static unsafe StdNative.ColorReplacementBlock* ReturnBlockPointer(StdNative.ColorReplacementBlock* argument)
    {
        return argument;
    }

    /// <summary>
    /// Returns the string slot pointer as passed.
    /// </summary>
    internal static unsafe ATL.AtlStringSource* ReturnSlotArgument(ATL.AtlStringSource* argument)
    {
        return argument;
    }

    /// <summary>
    /// Returns messageBox, without reading other.
    /// </summary>
    internal static unsafe SnagitCommonInterop.IVersatileCustomMessageBox* ReturnMessageBoxHandle(SnagitCommonInterop.IVersatileCustomMessageBox* messageBox, SnagitCommonInterop.IVersatileCustomMessageBox* other)
    {
        return messageBox;
    }

    /// <summary>
    /// Returns messageBox, the same as ReturnMessageBoxHandle.
    /// </summary>
    internal static unsafe SnagitCommonInterop.IVersatileCustomMessageBox* PassMessageBoxHandle(SnagitCommonInterop.IVersatileCustomMessageBox* messageBox, SnagitCommonInterop.IVersatileCustomMessageBox* other)
    {
        return messageBox;
    }

    /// <summary>
    /// Looks up the managed message box behind the GCHandle stored in the bridge's first
    /// pointer-sized field. The bridge and MessageBoxHandleRoot are treated as having that same
    /// layout. The slot must already hold a live handle, for example one made by
    /// AllocateMessageBoxHandle.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Utilities.VersatileCustomMessageBox GetMessageBox(MsclrSupport.NativeBridge* bridge)
    {
        return GetMessageBoxTarget((MessageBoxHandleRoot*)bridge);
    }

    /// <summary>
    /// Performs the same lookup as GetMessageBox and returns the handle's current target.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.Utilities.VersatileCustomMessageBox GetMessageBoxValue(MsclrSupport.NativeBridge* bridge)
    {
        return GetMessageBoxTarget((MessageBoxHandleRoot*)bridge);
    }

    /// <summary>
    /// Swaps in right through AssignMessageBoxDisposing, which may dispose the previous box, and
    /// returns bridge so the assignment can be chained.
    /// </summary>
    internal static unsafe MsclrSupport.NativeBridge* AssignMessageBox(MsclrSupport.NativeBridge* bridge, SnagitCommonDotNet.Utilities.VersatileCustomMessageBox right)
    {
        AssignMessageBoxDisposing(bridge, right);
        return bridge;
    }

    /// <summary>
    /// GCHandle.Alloc makes a normal handle that keeps messageBox reachable from the garbage
    /// collector even when no managed reference remains. Its IntPtr form is written into the
    /// bridge's first field. Any value already there is overwritten without being freed, so this
    /// belongs on a slot holding no live handle.
    /// </summary>
    internal static unsafe MsclrSupport.NativeBridge* AllocateMessageBoxHandle(MsclrSupport.NativeBridge* bridge, SnagitCommonDotNet.Utilities.VersatileCustomMessageBox messageBox)
    {
        *(IntPtr*)bridge = GCHandle.ToIntPtr(GCHandle.Alloc(messageBox));
        return bridge;
    }

    /// <summary>
    /// Tears down the sequence's buffer by reading the sequence as a SequenceBuffer for
    /// DestroySequenceBuffer, then returns the same sequence pointer.
    /// </summary>
    internal static unsafe StdNative.Sequence* ResetSequence(StdNative.Sequence* sequence, void* unused)
    {
        DestroySequenceBuffer((StdNative.SequenceBuffer*)sequence);
        return sequence;
    }

    /// <summary>
    /// Runs the same buffer teardown as ResetSequence but returns nothing.
    /// </summary>
    internal static unsafe void ReleaseSequenceState(StdNative.Sequence* sequence)
    {
        DestroySequenceBuffer((StdNative.SequenceBuffer*)sequence);
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored IntPtr and casts its target. A handle whose target is
    /// null gives null, and a target of another type makes the cast throw InvalidCastException. The
    /// stored value must come from GCHandle.ToIntPtr and must not have been freed yet.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.Utilities.VersatileCustomMessageBox GetMessageBoxTarget(MessageBoxHandleRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (SnagitCommonDotNet.Utilities.VersatileCustomMessageBox)handle.Target;
    }

    /// <summary>
    /// Frees the handle so it no longer keeps the message box alive, then zeroes the slot so the
    /// stale value is not looked up again. The message box itself is not disposed here; disposal
    /// happens only in AssignMessageBoxDisposing.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeMessageBoxHandle(MessageBoxHandleRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Free();
        *(IntPtr*)root = IntPtr.Zero;
    }

    /// <summary>
    /// Makes the same handle allocation as AllocateMessageBoxHandle, written into a root instead of
    /// a bridge. An existing handle value in the slot is overwritten, not freed.
    /// </summary>
    internal static unsafe MessageBoxHandleRoot* AllocateMessageBoxHandleAt(MessageBoxHandleRoot* root, SnagitCommonDotNet.Utilities.VersatileCustomMessageBox target)
    {
        *(IntPtr*)root = GCHandle.ToIntPtr(GCHandle.Alloc(target));
        return root;
    }

    /// <summary>
    /// Reports true when the handle's target is non-null. A handle cleared by assigning null gives
    /// false. The U1 attribute makes the bool cross to native callers as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasMessageBox(MsclrSupport.NativeBridge* bridge)
    {
        return !ReferenceEquals(GetMessageBoxTarget((MessageBoxHandleRoot*)bridge), null);
    }

    /// <summary>
    /// Performs the same replacement as AssignMessageBox, returning bridge after
    /// AssignMessageBoxDisposing has run.
    /// </summary>
    internal static unsafe MsclrSupport.NativeBridge* ReplaceMessageBox(MsclrSupport.NativeBridge* bridge, SnagitCommonDotNet.Utilities.VersatileCustomMessageBox right)
    {
        AssignMessageBoxDisposing(bridge, right);
        return bridge;
    }

    /// <summary>
    /// Reads the delegate proxy kept behind the GCHandle in the root's first field. It stays null
    /// until SetMessageBoxProxy stores one, because AllocateMessageBoxProxy starts the handle with
    /// a null target.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SnagitCommonInterop.CVersatileCustomMessageBox.delegate_proxy_type GetMessageBoxProxy(MessageBoxProxyRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (SnagitCommonInterop.CVersatileCustomMessageBox.delegate_proxy_type)handle.Target;
    }

    /// <summary>
    /// Performs the same handle lookup as GetMessageBoxProxy and returns the current delegate.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SnagitCommonInterop.CVersatileCustomMessageBox.delegate_proxy_type GetMessageBoxProxyCopy(MessageBoxProxyRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        return (SnagitCommonInterop.CVersatileCustomMessageBox.delegate_proxy_type)handle.Target;
    }

    /// <summary>
    /// Retargets the existing handle instead of allocating a new one, so the slot's IntPtr value
    /// stays the same. The previous delegate is simply dropped from the handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe MessageBoxProxyRoot* SetMessageBoxProxy(MessageBoxProxyRoot* root, SnagitCommonInterop.CVersatileCustomMessageBox.delegate_proxy_type target)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Target = target;
        return root;
    }

    /// <summary>
    /// Releases the proxy handle and zeroes the slot. AllocateMessageBoxProxy must run again before
    /// the Get or Set proxy helpers can use this root.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeMessageBoxProxy(MessageBoxProxyRoot* root)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Free();
        *(IntPtr*)root = IntPtr.Zero;
    }

    /// <summary>
    /// Allocates a handle with a null target, so a slot exists before any delegate is known.
    /// SetMessageBoxProxy later fills it, and FreeMessageBoxProxy releases it.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe MessageBoxProxyRoot* AllocateMessageBoxProxy(MessageBoxProxyRoot* root)
    {
        *(IntPtr*)root = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return root;
    }

    /// <summary>
    /// Forwards directly to DestroySequenceBuffer.
    /// </summary>
    internal static unsafe void ReleaseSequenceBuffer(StdNative.SequenceBuffer* buffer)
    {
        DestroySequenceBuffer(buffer);
    }

    /// <summary>
    /// Swaps the managed message box held behind the bridge's handle. Assigning the instance
    /// already held does nothing, which keeps a box still in use from being disposed. Otherwise a
    /// non-null old box is disposed when it implements IDisposable, and then the handle's target is
    /// set to the new box, which may be null.
    /// </summary>
    internal static unsafe void AssignMessageBoxDisposing(MsclrSupport.NativeBridge* bridge, SnagitCommonDotNet.Utilities.VersatileCustomMessageBox newMessageBox)
    {
        if (!ReferenceEquals(GetMessageBoxTarget((MessageBoxHandleRoot*)bridge), newMessageBox))
        {
            if (!ReferenceEquals(GetMessageBoxTarget((MessageBoxHandleRoot*)bridge), null))
            {
                // The as cast yields null for a box without IDisposable, so such a box is replaced
                // without any cleanup call.
                IDisposable disposable = GetMessageBoxTarget((MessageBoxHandleRoot*)bridge) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            // The handle itself is reused, so the bridge's slot keeps its IntPtr and only the
            // target changes.
            SetMessageBoxTarget((MessageBoxHandleRoot*)bridge, newMessageBox);
        }
    }

    /// <summary>
    /// Sets the target of the handle already stored in root and returns root. The slot must hold a
    /// live handle, because FromIntPtr is applied to it directly.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe MessageBoxHandleRoot* SetMessageBoxTarget(MessageBoxHandleRoot* root, SnagitCommonDotNet.Utilities.VersatileCustomMessageBox target)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)root);
        handle.Target = target;
        return root;
    }

    /// <summary>
    /// Returns the buffer's address typed as void, unchanged.
    /// </summary>
    internal static unsafe void* GetSequenceVoidPointer(StdNative.SequenceBuffer* buffer)
    {
        return buffer;
    }

    /// <summary>
    /// Returns the uint pointer as passed.
    /// </summary>
    internal static unsafe uint* ReturnUintPointer(uint* argument)
    {
        return argument;
    }

    /// <summary>
    /// Reads both sequences as SequenceBuffer and passes them to AssignSequenceBuffer, sequence
    /// first and right second.
    /// </summary>
    internal static unsafe void AssignSequence(StdNative.Sequence* sequence, StdNative.Sequence* right)
    {
        AssignSequenceBuffer((StdNative.SequenceBuffer*)sequence, (StdNative.SequenceBuffer*)right);
    }

    /// <summary>
    /// Returns the same address as GetSequenceVoidPointer does.
    /// </summary>
    internal static unsafe void* GetSequenceAddress(StdNative.SequenceBuffer* buffer)
    {
        return buffer;
    }

    internal static unsafe StdNative.Sequence* ReturnSequenceArg(StdNative.Sequence* argument)
    {
        return argument;
    }

    internal static unsafe StdNative.SequenceBuffer* ReturnSequenceBufferArg(StdNative.SequenceBuffer* argument)
    {
        return argument;
    }

    internal static unsafe SnagitCommonInterop.IVersatileCustomMessageBox* CreateNativeMessageBox()
    {
        SnagitCommonInterop.CVersatileCustomMessageBox* buffer = (SnagitCommonInterop.CVersatileCustomMessageBox*)@new(96ul);
        bool constructed = false;
        SnagitCommonInterop.CVersatileCustomMessageBox* messageBox;
        try
        {
            messageBox = buffer != null ? ConstructVersatileCustomMessageBox(buffer) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(buffer, 96ul);
            }
        }
        // The pointer cast keeps the same address, so the returned interface pointer is the
        // object's own start address.
        return (SnagitCommonInterop.IVersatileCustomMessageBox*)messageBox;
    }

    /// <summary>
    /// Hands a non-null controller to ReleaseNativeInterface and skips a null one, so releasing an
    /// empty holder makes no call.
    /// </summary>
    internal static unsafe void ReleaseTrackerbirdController(GeneratedClasses.TrackerbirdControllerReleaser* releaser, GeneratedClasses.ITrackerbirdController* controller)
    {
        if (controller != null)
        {
            ReleaseNativeInterface(controller);
        }
    }

    /// <summary>
    /// Uses the same null-checked release as ReleaseTrackerbirdController, for the program output
    /// manager controller.
    /// </summary>
    internal static unsafe void ReleaseProgramOutputManagerController(GeneratedClasses.ProgramOutputManagerControllerReleaser* releaser, GeneratedClasses.IProgramOutputManagerController* controller)
    {
        if (controller != null)
        {
            ReleaseNativeInterface(controller);
        }
    }

    /// <summary>
    /// Passes a non-null feature switch controller to ReleaseNativeInterface; null is ignored.
    /// </summary>
    internal static unsafe void ReleaseFeatureSwitchController(GeneratedClasses.FeatureSwitchControllerReleaser* releaser, GeneratedClasses.IFeatureSwitchController* controller)
    {
        if (controller != null)
        {
            ReleaseNativeInterface(controller);
        }
    }

    /// <summary>
    /// Passes a non-null identity controller to ReleaseNativeInterface; null is ignored.
    /// </summary>
    internal static unsafe void ReleaseIdentityController(GeneratedClasses.IdentityControllerReleaser* releaser, GeneratedClasses.IIdentityController* controller)
    {
        if (controller != null)
        {
            ReleaseNativeInterface(controller);
        }
    }

    /// <summary>
    /// Passes a non-null app utilities controller to ReleaseNativeInterface; null is ignored.
    /// </summary>
    internal static unsafe void ReleaseAppUtilsController(GeneratedClasses.AppUtilsControllerReleaser* releaser, GeneratedClasses.IAppUtilsController* controller)
    {
        if (controller != null)
        {
            ReleaseNativeInterface(controller);
        }
    }

    /// <summary>
    /// Uses the same null guard before ReleaseNativeInterface, for the IPC notify controller.
    /// </summary>
    internal static unsafe void ReleaseIpcNotifyController(GeneratedClasses.IpcNotifyControllerReleaser* releaser, GeneratedClasses.IIPCNotifyController* controller)
    {
        if (controller != null)
        {
            ReleaseNativeInterface(controller);
        }
    }

    /// <summary>
    /// Releases a non-null redirect through ReleaseNativeInterface.
    /// </summary>
    internal static unsafe void ReleaseRedirect(GeneratedClasses.RedirectReleaser* releaser, GeneratedClasses.IRedirect* redirect)
    {
        if (redirect != null)
        {
            ReleaseNativeInterface(redirect);
        }
    }

    /// <summary>
    /// Releases a non-null output controller through ReleaseNativeInterface.
    /// </summary>
    internal static unsafe void ReleaseOutputController(GeneratedClasses.OutputControllerReleaser* releaser, GeneratedClasses.IOutputController* controller)
    {
        if (controller != null)
        {
            ReleaseNativeInterface(controller);
        }
    }

    /// <summary>
    /// Releases a non-null import controller through ReleaseNativeInterface.
    /// </summary>
    internal static unsafe void ReleaseImportController(GeneratedClasses.ImportControllerReleaser* releaser, GeneratedClasses.IImportController* controller)
    {
        if (controller != null)
        {
            ReleaseNativeInterface(controller);
        }
    }

    /// <summary>
    /// Releases a non-null built-in output handler through ReleaseNativeInterface.
    /// </summary>
    internal static unsafe void ReleaseBuiltInOutputHandler(GeneratedClasses.BuiltInOutputHandlerReleaser* releaser, GeneratedClasses.IBuiltInOutputHandler* handler)
    {
        if (handler != null)
        {
            ReleaseNativeInterface(handler);
        }
    }

    /// <summary>
    /// Releases a non-null about dialog controller through ReleaseNativeInterface.
    /// </summary>
    internal static unsafe void ReleaseAboutDialogController(GeneratedClasses.AboutDialogControllerReleaser* releaser, GeneratedClasses.IAboutDialogController* controller)
    {
        if (controller != null)
        {
            ReleaseNativeInterface(controller);
        }
    }

    /// <summary>
    /// Reads the link pointer as its matching raw view source and releases it with
    /// ReleaseRawViewAlpha. The wrappers below pair each link pointer type with one release
    /// function in the same way.
    /// </summary>
    internal static unsafe void DestroyNeWrapper(StdNative.LinkPointerK* pointer)
    {
        ReleaseRawViewAlpha((StdNative.RawViewAlphaSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the link pointer for ReleaseRawViewBeta.
    /// </summary>
    internal static unsafe void DestroyNcWrapper(StdNative.LinkPointerJ* pointer)
    {
        ReleaseRawViewBeta((StdNative.RawViewBetaSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the link pointer for ReleaseRawViewGamma.
    /// </summary>
    internal static unsafe void DestroyNaWrapper(StdNative.LinkPointerI* pointer)
    {
        ReleaseRawViewGamma((StdNative.RawViewGammaSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the link pointer for ReleaseRawViewDelta.
    /// </summary>
    internal static unsafe void DestroyMwWrapper(StdNative.LinkPointerH* pointer)
    {
        ReleaseRawViewDelta((StdNative.RawViewDeltaSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the link pointer for ReleaseRawViewEpsilon.
    /// </summary>
    internal static unsafe void DestroyMkWrapper(StdNative.LinkPointerG* pointer)
    {
        ReleaseRawViewEpsilon((StdNative.RawViewEpsilonSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the link pointer for ReleaseRawViewZeta.
    /// </summary>
    internal static unsafe void DestroyMiWrapper(StdNative.LinkPointerF* pointer)
    {
        ReleaseRawViewZeta((StdNative.RawViewZetaSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the link pointer for ReleaseRawViewEta.
    /// </summary>
    internal static unsafe void DestroyMgWrapper(StdNative.LinkPointerE* pointer)
    {
        ReleaseRawViewEta((StdNative.RawViewEtaSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the link pointer for ReleaseRawViewTheta.
    /// </summary>
    internal static unsafe void DestroyMaWrapper(StdNative.LinkPointerD* pointer)
    {
        ReleaseRawViewTheta((StdNative.RawViewThetaSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the link pointer for ReleaseRawViewIota.
    /// </summary>
    internal static unsafe void DestroyLyWrapper(StdNative.LinkPointerC* pointer)
    {
        ReleaseRawViewIota((StdNative.RawViewIotaSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the link pointer for ReleaseRawViewKappa.
    /// </summary>
    internal static unsafe void DestroyLwWrapper(StdNative.LinkPointerB* pointer)
    {
        ReleaseRawViewKappa((StdNative.RawViewKappaSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the link pointer for ReleaseRawViewLambda.
    /// </summary>
    internal static unsafe void DestroyLqWrapper(StdNative.LinkPointerA* pointer)
    {
        ReleaseRawViewLambda((StdNative.RawViewLambdaSource*)pointer);
    }

    /// <summary>
    /// Reinterprets the slot address as a binding tag; the address is unchanged and no memory is
    /// read.
    /// </summary>
    internal static unsafe StdNative.AboutBindingTag* CastToNuPointer(StdNative.AboutDialogSlot* slot)
    {
        return (StdNative.AboutBindingTag*)slot;
    }

    /// <summary>
    /// Reads the wrapper pointer stored at the start of source; source must be non-null.
    /// </summary>
    internal static unsafe GeneratedClasses.CAboutDialogWrapper* GetCAboutDialogWrapperPointer(StdNative.AboutMoveSource* source)
    {
        return *(GeneratedClasses.CAboutDialogWrapper**)source;
    }

    /// <summary>
    /// Reinterprets the binding's address as a binding value without reading it.
    /// </summary>
    internal static unsafe StdNative.AboutBindingValue* CastToNwPointer(StdNative.AboutBinding* binding)
    {
        return (StdNative.AboutBindingValue*)binding;
    }

    /// <summary>
    /// Reads the interface pointer held first in the slot.
    /// </summary>
    internal static unsafe GeneratedClasses.IAboutDialog* GetIAboutDialogPointer(StdNative.AboutMoveSlot* slot)
    {
        return *(GeneratedClasses.IAboutDialog**)slot;
    }

    /// <summary>
    /// Forwards the raw view source directly to ReleaseRawViewAlpha, with no cast needed.
    /// </summary>
    internal static unsafe void DestroyNx(StdNative.RawViewAlphaSource* source)
    {
        ReleaseRawViewAlpha(source);
    }

    /// <summary>
    /// Forwards directly to ReleaseRawViewBeta.
    /// </summary>
    internal static unsafe void DestroyNy(StdNative.RawViewBetaSource* source)
    {
        ReleaseRawViewBeta(source);
    }

    /// <summary>
    /// Forwards directly to ReleaseRawViewGamma.
    /// </summary>
    internal static unsafe void DestroyNz(StdNative.RawViewGammaSource* source)
    {
        ReleaseRawViewGamma(source);
    }

    /// <summary>
    /// The output manager group repeats the about dialog pattern of four helpers: cast the slot to
    /// its tag, read the wrapper pointer, cast the binding to its value, and read the interface
    /// pointer.
    /// </summary>
    internal static unsafe StdNative.ManagerBindingTag* CastToObPointer(StdNative.OutputManagerSlot* slot)
    {
        return (StdNative.ManagerBindingTag*)slot;
    }

    /// <summary>
    /// Dereferences source to get the stored wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.COutputManagerInteropWrapper* GetCOutputManagerInteropWrapperPointer(StdNative.ManagerMoveSource* source)
    {
        return *(GeneratedClasses.COutputManagerInteropWrapper**)source;
    }

    internal static unsafe StdNative.ManagerBindingValue* CastToOdPointer(StdNative.ManagerBinding* binding)
    {
        return (StdNative.ManagerBindingValue*)binding;
    }

    /// <summary>
    /// Reads the interface pointer stored at the slot's address.
    /// </summary>
    internal static unsafe GeneratedClasses.IOutputManagerInterop* GetIOutputManagerInteropPointer(StdNative.ManagerMoveSlot* slot)
    {
        return *(GeneratedClasses.IOutputManagerInterop**)slot;
    }

    /// <summary>
    /// Forwards directly to ReleaseRawViewDelta.
    /// </summary>
    internal static unsafe void DestroyOe(StdNative.RawViewDeltaSource* source)
    {
        ReleaseRawViewDelta(source);
    }

    /// <summary>
    /// The output id provider group follows the same cast, read, cast, read sequence.
    /// </summary>
    internal static unsafe StdNative.IdBindingTag* CastToOgPointer(StdNative.OutputIdProviderSlot* slot)
    {
        return (StdNative.IdBindingTag*)slot;
    }

    internal static unsafe GeneratedClasses.COutputIdProviderWrapper* GetCOutputIdProviderWrapperPointer(StdNative.IdMoveSource* source)
    {
        return *(GeneratedClasses.COutputIdProviderWrapper**)source;
    }

    internal static unsafe StdNative.IdBindingValue* CastToOiPointer(StdNative.IdBinding* binding)
    {
        return (StdNative.IdBindingValue*)binding;
    }

    internal static unsafe GeneratedClasses.IOutputIdProvider* GetIOutputIdProviderPointer(StdNative.IdMoveSlot* slot)
    {
        return *(GeneratedClasses.IOutputIdProvider**)slot;
    }

    /// <summary>
    /// The sharing state group follows the same four-helper pattern, with every read taken from
    /// offset zero.
    /// </summary>
    internal static unsafe StdNative.SharingBindingTag* CastToOkPointer(StdNative.SharingStateSlot* slot)
    {
        return (StdNative.SharingBindingTag*)slot;
    }

    internal static unsafe GeneratedClasses.CSharingStateInteropWrapper* GetCSharingStateInteropWrapperPointer(StdNative.SharingMoveSource* source)
    {
        return *(GeneratedClasses.CSharingStateInteropWrapper**)source;
    }

    internal static unsafe StdNative.SharingBindingValue* CastToOmPointer(StdNative.SharingBinding* binding)
    {
        return (StdNative.SharingBindingValue*)binding;
    }

    internal static unsafe GeneratedClasses.ISharingStateInterop* GetISharingStateInteropPointer(StdNative.SharingMoveSlot* slot)
    {
        return *(GeneratedClasses.ISharingStateInterop**)slot;
    }

    /// <summary>
    /// The outputter group follows the same four-helper pattern.
    /// </summary>
    internal static unsafe StdNative.OutputterBindingTag* CastToOpPointer(StdNative.OutputterSlot* slot)
    {
        return (StdNative.OutputterBindingTag*)slot;
    }

    internal static unsafe GeneratedClasses.COutputterInteropWrapper* GetCOutputterInteropWrapperPointer(StdNative.OutputterMoveSource* source)
    {
        return *(GeneratedClasses.COutputterInteropWrapper**)source;
    }

    internal static unsafe StdNative.OutputterBindingValue* CastToOsPointer(StdNative.OutputterBinding* binding)
    {
        return (StdNative.OutputterBindingValue*)binding;
    }

    internal static unsafe GeneratedClasses.IOutputterInterop* GetIOutputterInteropPointer(StdNative.OutputterMoveSlot* slot)
    {
        return *(GeneratedClasses.IOutputterInterop**)slot;
    }

    /// <summary>
    /// The output installer group follows the same four-helper pattern.
    /// </summary>
    internal static unsafe StdNative.InstallerBindingTag* CastToOuPointer(StdNative.OutputInstallerSlot* slot)
    {
        return (StdNative.InstallerBindingTag*)slot;
    }

    internal static unsafe GeneratedClasses.COutputInstallerInteropWrapper* GetCOutputInstallerInteropWrapperPointer(StdNative.InstallerMoveSource* source)
    {
        return *(GeneratedClasses.COutputInstallerInteropWrapper**)source;
    }

    internal static unsafe StdNative.InstallerBindingValue* CastToOwPointer(StdNative.InstallerBinding* binding)
    {
        return (StdNative.InstallerBindingValue*)binding;
    }

    internal static unsafe GeneratedClasses.IOutputInstallerInterop* GetIOutputInstallerInteropPointer(StdNative.InstallerMoveSlot* slot)
    {
        return *(GeneratedClasses.IOutputInstallerInterop**)slot;
    }

    /// <summary>
    /// The app utilities group follows the same four-helper pattern.
    /// </summary>
    internal static unsafe StdNative.DotNetBindingTag* CastToOyPointer(StdNative.DotNetAppUtilsSlot* slot)
    {
        return (StdNative.DotNetBindingTag*)slot;
    }

    internal static unsafe GeneratedClasses.CDotNetAppUtilsWrapper* GetCDotNetAppUtilsWrapperPointer(StdNative.DotNetMoveSource* source)
    {
        return *(GeneratedClasses.CDotNetAppUtilsWrapper**)source;
    }

    internal static unsafe StdNative.DotNetBindingValue* CastToPaPointer(StdNative.DotNetBinding* binding)
    {
        return (StdNative.DotNetBindingValue*)binding;
    }

    internal static unsafe GeneratedClasses.IDotNetAppUtils* GetIDotNetAppUtilsPointer(StdNative.DotNetMoveSlot* slot)
    {
        return *(GeneratedClasses.IDotNetAppUtils**)slot;
    }

    /// <summary>
    /// Forwards directly to ReleaseRawViewEpsilon; Pc and Pd below do the same for Zeta and Eta.
    /// </summary>
    internal static unsafe void DestroyPb(StdNative.RawViewEpsilonSource* source)
    {
        ReleaseRawViewEpsilon(source);
    }

    internal static unsafe void DestroyPc(StdNative.RawViewZetaSource* source)
    {
        ReleaseRawViewZeta(source);
    }

    internal static unsafe void DestroyPd(StdNative.RawViewEtaSource* source)
    {
        ReleaseRawViewEta(source);
    }

    /// <summary>
    /// The window utility group follows the same four-helper pattern.
    /// </summary>
    internal static unsafe StdNative.WindowUtilBindingTag* CastToPfPointer(StdNative.WindowUtilSlot* slot)
    {
        return (StdNative.WindowUtilBindingTag*)slot;
    }

    internal static unsafe GeneratedClasses.CWindowUtilWrapper* GetCWindowUtilWrapperPointer(StdNative.WindowMoveSource* source)
    {
        return *(GeneratedClasses.CWindowUtilWrapper**)source;
    }

    internal static unsafe StdNative.WindowUtilBindingValue* CastToPhPointer(StdNative.WindowUtilBinding* binding)
    {
        return (StdNative.WindowUtilBindingValue*)binding;
    }

    internal static unsafe GeneratedClasses.IWindowUtil* GetIWindowUtilPointer(StdNative.WindowMoveSlot* slot)
    {
        return *(GeneratedClasses.IWindowUtil**)slot;
    }

    /// <summary>
    /// The feature switch group follows the same four-helper pattern.
    /// </summary>
    internal static unsafe StdNative.FeatureSwitchBindingTag* CastToPjPointer(StdNative.FeatureSwitchSlot* slot)
    {
        return (StdNative.FeatureSwitchBindingTag*)slot;
    }

    internal static unsafe GeneratedClasses.CFeatureSwitchWrapper* GetCFeatureSwitchWrapperPointer(StdNative.FeatureMoveSource* source)
    {
        return *(GeneratedClasses.CFeatureSwitchWrapper**)source;
    }

    internal static unsafe StdNative.FeatureSwitchBindingValue* CastToPlPointer(StdNative.FeatureSwitchBinding* binding)
    {
        return (StdNative.FeatureSwitchBindingValue*)binding;
    }

    internal static unsafe GeneratedClasses.IFeatureSwitch* GetIFeatureSwitchPointer(StdNative.FeatureMoveSlot* slot)
    {
        return *(GeneratedClasses.IFeatureSwitch**)slot;
    }

    /// <summary>
    /// Forwards directly to ReleaseRawViewTheta; Pn and Po below do the same for Iota and Kappa.
    /// </summary>
    internal static unsafe void DestroyPm(StdNative.RawViewThetaSource* source)
    {
        ReleaseRawViewTheta(source);
    }

    internal static unsafe void DestroyPn(StdNative.RawViewIotaSource* source)
    {
        ReleaseRawViewIota(source);
    }

    internal static unsafe void DestroyPo(StdNative.RawViewKappaSource* source)
    {
        ReleaseRawViewKappa(source);
    }

    /// <summary>
    /// The registry config group follows the same four-helper pattern.
    /// </summary>
    internal static unsafe StdNative.RegistryConfigBindingTag* CastToPqPointer(StdNative.RegistryConfigSlot* slot)
    {
        return (StdNative.RegistryConfigBindingTag*)slot;
    }

    internal static unsafe GeneratedClasses.CRegistryConfigWrapper* GetCRegistryConfigWrapperPointer(StdNative.RegistryMoveSource* source)
    {
        return *(GeneratedClasses.CRegistryConfigWrapper**)source;
    }

    internal static unsafe StdNative.RegistryConfigBindingValue* CastToPsPointer(StdNative.RegistryConfigBinding* binding)
    {
        return (StdNative.RegistryConfigBindingValue*)binding;
    }

    internal static unsafe GeneratedClasses.IRegistryConfig* GetIRegistryConfigPointer(StdNative.RegistryMoveSlot* slot)
    {
        return *(GeneratedClasses.IRegistryConfig**)slot;
    }

    /// <summary>
    /// The share history group follows the same four-helper pattern.
    /// </summary>
    internal static unsafe StdNative.ShareHistoryBindingTag* CastToPuPointer(StdNative.ShareHistorySlot* slot)
    {
        return (StdNative.ShareHistoryBindingTag*)slot;
    }

    internal static unsafe GeneratedClasses.CShareHistoryInteropWrapper* GetCShareHistoryInteropWrapperPointer(StdNative.ShareHistoryMoveSource* source)
    {
        return *(GeneratedClasses.CShareHistoryInteropWrapper**)source;
    }

    internal static unsafe StdNative.ShareHistoryBindingValue* CastToPwPointer(StdNative.ShareHistoryBinding* binding)
    {
        return (StdNative.ShareHistoryBindingValue*)binding;
    }

    internal static unsafe GeneratedClasses.IShareHistoryInterop* GetIShareHistoryInteropPointer(StdNative.ShareHistoryMoveSlot* slot)
    {
        return *(GeneratedClasses.IShareHistoryInterop**)slot;
    }

    /// <summary>
    /// Forwards directly to ReleaseRawViewLambda.
    /// </summary>
    internal static unsafe void DestroyPx(StdNative.RawViewLambdaSource* source)
    {
        ReleaseRawViewLambda(source);
    }

    /// <summary>
    /// The toaster group, the last of these, follows the same four-helper pattern.
    /// </summary>
    internal static unsafe StdNative.ToasterBindingTag* CastToPzPointer(StdNative.ToasterSlot* slot)
    {
        return (StdNative.ToasterBindingTag*)slot;
    }

    internal static unsafe GeneratedClasses.CToasterInteropWrapper* GetCToasterInteropWrapperPointer(StdNative.ToasterMoveSource* source)
    {
        return *(GeneratedClasses.CToasterInteropWrapper**)source;
    }

    internal static unsafe StdNative.ToasterBindingValue* CastToQbPointer(StdNative.ToasterBinding* binding)
    {
        return (StdNative.ToasterBindingValue*)binding;
    }

    internal static unsafe GeneratedClasses.IToasterInterop* GetIToasterInteropPointer(StdNative.ToasterMoveSlot* slot)
    {
        return *(GeneratedClasses.IToasterInterop**)slot;
    }

    /// <summary>
    /// Treats the view's address as the binding tag, so a view and a tag for the same object share
    /// one address.
    /// </summary>
    internal static unsafe StdNative.AboutBindingTag* CastQcToNuPointer(StdNative.ViewOfAboutDialog* view)
    {
        return (StdNative.AboutBindingTag*)view;
    }

    /// <summary>
    /// Returns the slot's own address typed as a pointer to the wrapper pointer, so a caller can
    /// store a new wrapper there. Reading through it gives what GetCAboutDialogWrapperPointer reads
    /// from the same address.
    /// </summary>
    internal static unsafe GeneratedClasses.CAboutDialogWrapper** GetCAboutDialogWrapperHandleSlot(StdNative.AboutDialogSlot* slot)
    {
        return (GeneratedClasses.CAboutDialogWrapper**)slot;
    }

    internal static unsafe StdNative.AboutBindingValue* CastQdToNwPointer(StdNative.ViewOfAboutDialogInterface* view)
    {
        return (StdNative.AboutBindingValue*)view;
    }

    /// <summary>
    /// Exposes the binding's first field as a writable interface pointer slot, without reading or
    /// changing the address.
    /// </summary>
    internal static unsafe GeneratedClasses.IAboutDialog** GetIAboutDialogHandleSlot(StdNative.AboutBinding* binding)
    {
        return (GeneratedClasses.IAboutDialog**)binding;
    }

    /// <summary>
    /// The remaining pairs repeat this for each service: a view cast to its tag or value type, and
    /// a slot or binding exposed as the address of its stored pointer.
    /// </summary>
    internal static unsafe StdNative.ManagerBindingTag* CastQeToObPointer(StdNative.ViewOfOutputManager* view)
    {
        return (StdNative.ManagerBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the output manager wrapper pointer; writing through it
    /// replaces the pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.COutputManagerInteropWrapper** GetCOutputManagerInteropWrapperHandleSlot(StdNative.OutputManagerSlot* slot)
    {
        return (GeneratedClasses.COutputManagerInteropWrapper**)slot;
    }

    internal static unsafe StdNative.ManagerBindingValue* CastQfToOdPointer(StdNative.ViewOfOutputManagerInterface* view)
    {
        return (StdNative.ManagerBindingValue*)view;
    }

    /// <summary>
    /// Returns the address that holds the output manager interface pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.IOutputManagerInterop** GetIOutputManagerInteropHandleSlot(StdNative.ManagerBinding* binding)
    {
        return (GeneratedClasses.IOutputManagerInterop**)binding;
    }

    internal static unsafe StdNative.IdBindingTag* CastQgToOgPointer(StdNative.ViewOfOutputIdProviderSlots* view)
    {
        return (StdNative.IdBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the output id provider wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.COutputIdProviderWrapper** GetCOutputIdProviderWrapperHandleSlot(StdNative.OutputIdProviderSlot* slot)
    {
        return (GeneratedClasses.COutputIdProviderWrapper**)slot;
    }

    internal static unsafe StdNative.IdBindingValue* CastQhToOiPointer(StdNative.ViewOfOutputIdProvider* view)
    {
        return (StdNative.IdBindingValue*)view;
    }

    internal static unsafe GeneratedClasses.IOutputIdProvider** GetIOutputIdProviderHandleSlot(StdNative.IdBinding* binding)
    {
        return (GeneratedClasses.IOutputIdProvider**)binding;
    }

    internal static unsafe StdNative.SharingBindingTag* CastQiToOkPointer(StdNative.ViewOfSharingStateWrapper* view)
    {
        return (StdNative.SharingBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the sharing state wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.CSharingStateInteropWrapper** GetCSharingStateInteropWrapperHandleSlot(StdNative.SharingStateSlot* slot)
    {
        return (GeneratedClasses.CSharingStateInteropWrapper**)slot;
    }

    internal static unsafe StdNative.SharingBindingValue* CastQjToOmPointer(StdNative.ViewOfSharingStateInterop* view)
    {
        return (StdNative.SharingBindingValue*)view;
    }

    internal static unsafe GeneratedClasses.ISharingStateInterop** GetISharingStateInteropHandleSlot(StdNative.SharingBinding* binding)
    {
        return (GeneratedClasses.ISharingStateInterop**)binding;
    }

    internal static unsafe StdNative.OutputterBindingTag* CastQkToOpPointer(StdNative.ViewOfOutputterWrapper* view)
    {
        return (StdNative.OutputterBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the outputter wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.COutputterInteropWrapper** GetCOutputterInteropWrapperHandleSlot(StdNative.OutputterSlot* slot)
    {
        return (GeneratedClasses.COutputterInteropWrapper**)slot;
    }

    internal static unsafe StdNative.OutputterBindingValue* CastQlToOsPointer(StdNative.ViewOfOutputterInterop* view)
    {
        return (StdNative.OutputterBindingValue*)view;
    }

    internal static unsafe GeneratedClasses.IOutputterInterop** GetIOutputterInteropHandleSlot(StdNative.OutputterBinding* binding)
    {
        return (GeneratedClasses.IOutputterInterop**)binding;
    }

    internal static unsafe StdNative.InstallerBindingTag* CastQmToOuPointer(StdNative.ViewOfOutputInstallerWrapper* view)
    {
        return (StdNative.InstallerBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the output installer wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.COutputInstallerInteropWrapper** GetCOutputInstallerInteropWrapperHandleSlot(StdNative.OutputInstallerSlot* slot)
    {
        return (GeneratedClasses.COutputInstallerInteropWrapper**)slot;
    }

    internal static unsafe StdNative.InstallerBindingValue* CastQnToOwPointer(StdNative.ViewOfOutputInstallerInterop* view)
    {
        return (StdNative.InstallerBindingValue*)view;
    }

    internal static unsafe GeneratedClasses.IOutputInstallerInterop** GetIOutputInstallerInteropHandleSlot(StdNative.InstallerBinding* binding)
    {
        return (GeneratedClasses.IOutputInstallerInterop**)binding;
    }

    internal static unsafe StdNative.DotNetBindingTag* CastQoToOyPointer(StdNative.ViewOfDotNetAppUtilsWrapper* view)
    {
        return (StdNative.DotNetBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the app utilities wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.CDotNetAppUtilsWrapper** GetCDotNetAppUtilsWrapperHandleSlot(StdNative.DotNetAppUtilsSlot* slot)
    {
        return (GeneratedClasses.CDotNetAppUtilsWrapper**)slot;
    }

    internal static unsafe StdNative.DotNetBindingValue* CastQpToPaPointer(StdNative.ViewOfDotNetAppUtils* view)
    {
        return (StdNative.DotNetBindingValue*)view;
    }

    internal static unsafe GeneratedClasses.IDotNetAppUtils** GetIDotNetAppUtilsHandleSlot(StdNative.DotNetBinding* binding)
    {
        return (GeneratedClasses.IDotNetAppUtils**)binding;
    }

    internal static unsafe StdNative.WindowUtilBindingTag* CastQqToPfPointer(StdNative.ViewOfWindowUtilWrapper* view)
    {
        return (StdNative.WindowUtilBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the window utility wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.CWindowUtilWrapper** GetCWindowUtilWrapperHandleSlot(StdNative.WindowUtilSlot* slot)
    {
        return (GeneratedClasses.CWindowUtilWrapper**)slot;
    }

    internal static unsafe StdNative.WindowUtilBindingValue* CastQrToPhPointer(StdNative.ViewOfWindowUtil* view)
    {
        return (StdNative.WindowUtilBindingValue*)view;
    }

    internal static unsafe GeneratedClasses.IWindowUtil** GetIWindowUtilHandleSlot(StdNative.WindowUtilBinding* binding)
    {
        return (GeneratedClasses.IWindowUtil**)binding;
    }

    internal static unsafe StdNative.FeatureSwitchBindingTag* CastQsToPjPointer(StdNative.ViewOfFeatureSwitchWrapper* view)
    {
        return (StdNative.FeatureSwitchBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the feature switch wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.CFeatureSwitchWrapper** GetCFeatureSwitchWrapperHandleSlot(StdNative.FeatureSwitchSlot* slot)
    {
        return (GeneratedClasses.CFeatureSwitchWrapper**)slot;
    }

    internal static unsafe StdNative.FeatureSwitchBindingValue* CastQtToPlPointer(StdNative.ViewOfFeatureSwitch* view)
    {
        return (StdNative.FeatureSwitchBindingValue*)view;
    }

    internal static unsafe GeneratedClasses.IFeatureSwitch** GetIFeatureSwitchHandleSlot(StdNative.FeatureSwitchBinding* binding)
    {
        return (GeneratedClasses.IFeatureSwitch**)binding;
    }

    internal static unsafe StdNative.RegistryConfigBindingTag* CastQuToPqPointer(StdNative.ViewOfRegistryConfigWrapper* view)
    {
        return (StdNative.RegistryConfigBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the registry config wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.CRegistryConfigWrapper** GetCRegistryConfigWrapperHandleSlot(StdNative.RegistryConfigSlot* slot)
    {
        return (GeneratedClasses.CRegistryConfigWrapper**)slot;
    }

    internal static unsafe StdNative.RegistryConfigBindingValue* CastQvToPsPointer(StdNative.ViewOfRegistryConfig* view)
    {
        return (StdNative.RegistryConfigBindingValue*)view;
    }

    internal static unsafe GeneratedClasses.IRegistryConfig** GetIRegistryConfigHandleSlot(StdNative.RegistryConfigBinding* binding)
    {
        return (GeneratedClasses.IRegistryConfig**)binding;
    }

    internal static unsafe StdNative.ShareHistoryBindingTag* CastQwToPuPointer(StdNative.ViewOfShareHistoryWrapper* view)
    {
        return (StdNative.ShareHistoryBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the share history wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.CShareHistoryInteropWrapper** GetCShareHistoryInteropWrapperHandleSlot(StdNative.ShareHistorySlot* slot)
    {
        return (GeneratedClasses.CShareHistoryInteropWrapper**)slot;
    }

    internal static unsafe StdNative.ShareHistoryBindingValue* CastQxToPwPointer(StdNative.ViewOfShareHistoryInterop* view)
    {
        return (StdNative.ShareHistoryBindingValue*)view;
    }

    internal static unsafe GeneratedClasses.IShareHistoryInterop** GetIShareHistoryInteropHandleSlot(StdNative.ShareHistoryBinding* binding)
    {
        return (GeneratedClasses.IShareHistoryInterop**)binding;
    }

    internal static unsafe StdNative.ToasterBindingTag* CastQyToPzPointer(StdNative.ViewOfToasterWrapper* view)
    {
        return (StdNative.ToasterBindingTag*)view;
    }

    /// <summary>
    /// Returns the address that holds the toaster wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.CToasterInteropWrapper** GetCToasterInteropWrapperHandleSlot(StdNative.ToasterSlot* slot)
    {
        return (GeneratedClasses.CToasterInteropWrapper**)slot;
    }

    internal static unsafe StdNative.ToasterBindingValue* CastQzToQbPointer(StdNative.ViewOfToasterInterop* view)
    {
        return (StdNative.ToasterBindingValue*)view;
    }

    internal static unsafe GeneratedClasses.IToasterInterop** GetIToasterInteropHandleSlot(StdNative.ToasterBinding* binding)
    {
        return (GeneratedClasses.IToasterInterop**)binding;
    }

    /// <summary>
    /// Provides the same handle-slot view as GetCAboutDialogWrapperHandleSlot, taken straight from
    /// a ViewOfAboutDialog address.
    /// </summary>
    internal static unsafe GeneratedClasses.CAboutDialogWrapper** GetCAboutDialogWrapperHandleSlotFromQc(StdNative.ViewOfAboutDialog* view)
    {
        return (GeneratedClasses.CAboutDialogWrapper**)view;
    }

    /// <summary>
    /// Treats the interface view's address as the slot holding the about dialog interface pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.IAboutDialog** GetIAboutDialogHandleSlotFromQd(StdNative.ViewOfAboutDialogInterface* view)
    {
        return (GeneratedClasses.IAboutDialog**)view;
    }

    /// <summary>
    /// Treats the output manager view's address as the slot holding its wrapper pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.COutputManagerInteropWrapper** GetCOutputManagerInteropWrapperHandleSlotFromQe(StdNative.ViewOfOutputManager* view)
    {
        return (GeneratedClasses.COutputManagerInteropWrapper**)view;
    }

    /// <summary>
    /// Treats the interface view's address as the slot holding the output manager interface
    /// pointer.
    /// </summary>
    internal static unsafe GeneratedClasses.IOutputManagerInterop** GetIOutputManagerInteropHandleSlotFromQf(StdNative.ViewOfOutputManagerInterface* view)
    {
        return (GeneratedClasses.IOutputManagerInterop**)view;
    }

    /// <summary>
    /// Treats the id provider view's address as the slot holding its wrapper pointer, matching
    /// GetCOutputIdProviderWrapperHandleSlot.
    /// </summary>
    internal static unsafe GeneratedClasses.COutputIdProviderWrapper** GetCOutputIdProviderWrapperHandleSlotFromQg(StdNative.ViewOfOutputIdProviderSlots* view)
    {
        return (GeneratedClasses.COutputIdProviderWrapper**)view;
    }
}
