/*
 * Holds low-level helpers that native containers, allocators and interop wrappers call into. They
 * cover destroy-then-maybe-free routines for settings objects, typed allocate and deallocate pairs
 * with fixed element sizes of 4, 8 and 16 bytes, pointer-reinterpreting views, pointer-sized
 * swaps, and GC handle slots through which native memory refers to a managed ScreencastInfoDialog
 * or delegate proxy. Most container helpers keep no state: allocator assignment, swap and equality
 * return fixed results or one of their pointer arguments. Iterator-like values are a single 64-bit
 * pointer, written by the Init helpers and read back by the Read helpers. Handle slots follow an
 * order of allocate, then read or retarget, then free, and freeing writes zero into the slot.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns self without reading source, so copying this object changes nothing.
    /// </summary>
    internal static unsafe CGarbageCollectionUtil* PassThroughGcUtil(CGarbageCollectionUtil* self, CGarbageCollectionUtil* source) { return self; }

    /// <summary>
    /// Calls GC.Collect with no arguments, which asks for a collection of all generations and
    /// blocks the caller until it ends.
    /// </summary>
    internal static void CollectGarbage() { GC.Collect(); }

    /// <summary>
    /// Bit 0 of flags chooses between cleanup only and cleanup plus freeing. goy always runs first,
    /// and delete then gets the pointer and the byte size 40 only when bit 0 is set. For example,
    /// flags 1 or 3 free the object while flags 0 or 2 do not. The pointer is returned either way,
    /// so callers must not use it after asking for the free.
    /// </summary>
    internal static unsafe void* DestroyProgramOutputSettings(GeneratedClasses.CProgramOutputSettings* self, UInt32 flags) { goy(self); if ((flags & 1) != 0) delete(self, 40uL); return self; }
    /// <summary>
    /// Same destroy pattern with gpc and byte size 88. The size given to delete is fixed per type,
    /// so it must change whenever this type's layout changes.
    /// </summary>
    internal static unsafe void* DestroyPerspectiveShearSettings(GeneratedClasses.CEffectSettingsPerspectiveShear* self, UInt32 flags) { gpc(self); if ((flags & 1) != 0) delete(self, 88uL); return self; }
    /// <summary>
    /// Same destroy pattern with gpf and byte size 88.
    /// </summary>
    internal static unsafe void* DestroyBorderSettings(GeneratedClasses.CEffectSettingsBorder* self, UInt32 flags) { gpf(self); if ((flags & 1) != 0) delete(self, 88uL); return self; }
    /// <summary>
    /// Same destroy pattern with gph and byte size 88.
    /// </summary>
    internal static unsafe void* DestroyCaptionSettings(GeneratedClasses.CEffectSettingsCaption* self, UInt32 flags) { gpg(self); if ((flags & 1) != 0) delete(self, 88uL); return self; }
    /// <summary>
    /// Same destroy pattern with gph and byte size 136, the largest in this group. gph also runs
    /// for the caption settings above.
    /// </summary>
    internal static unsafe void* DestroyCaptionOptions(GeneratedClasses.CCaptionOptions* self, UInt32 flags) { gph(self); if ((flags & 1) != 0) delete(self, 136uL); return self; }
    /// <summary>
    /// Same destroy pattern with gpk and byte size 56.
    /// </summary>
    internal static unsafe void* DestroyColorReplacement(GeneratedClasses.CEffectColorReplacement* self, UInt32 flags) { gpk(self); if ((flags & 1) != 0) delete(self, 56uL); return self; }
    /// <summary>
    /// Same destroy pattern with gpl and byte size 104.
    /// </summary>
    internal static unsafe void* DestroyEdgeSettings(GeneratedClasses.CEffectSettingsEdge* self, UInt32 flags) { gpl(self); if ((flags & 1) != 0) delete(self, 104uL); return self; }
    /// <summary>
    /// Same destroy pattern with gpr and byte size 88.
    /// </summary>
    internal static unsafe void* DestroyWatermarkSettings(GeneratedClasses.CEffectSettingsWatermark* self, UInt32 flags) { gpr(self); if ((flags & 1) != 0) delete(self, 88uL); return self; }

    /// <summary>
    /// Forwards self to gqy and does nothing else.
    /// </summary>
    internal static unsafe void ResetEzStorage(StdNative.ez* self) { gqy(self); }

    /// <summary>
    /// Forwards self to grq and does nothing else.
    /// </summary>
    internal static unsafe void ResetFaStorage(StdNative.fa* self) { grq(self); }

    /// <summary>
    /// Forwards self to gsi and does nothing else.
    /// </summary>
    internal static unsafe void ResetFbStorage(StdNative.fb* self) { gsi(self); }

    /// <summary>
    /// Hands _Ptr and _Count to gbm with an element size of 8, the same size AllocateNodes uses.
    /// self is not read.
    /// </summary>
    internal static unsafe void DeallocateNodes(StdNative.fg* self, ATL.AtlStringSource* _Ptr, ulong _Count) { gbm(_Ptr, _Count, 8); }

    /// <summary>
    /// Allocator assignment returns other rather than self, and no fields are copied.
    /// </summary>
    internal static unsafe StdNative.fg* AssignNodeAllocator(StdNative.fg* self, StdNative.fg* other, StdNative._Nil nil) { return other; }

    /// <summary>
    /// Reinterprets the fj address as the slot holding its node pointer, at offset zero. Nothing is
    /// read or written.
    /// </summary>
    internal static unsafe ATL.AtlStringSource** ViewAsNodePointers(StdNative.fj* self) { return (ATL.AtlStringSource**)self; }

    internal static unsafe ATL.AtlStringSource** ViewAsNodePointersRaw(StdNative.fj* self) { return (ATL.AtlStringSource**)self; }

    /// <summary>
    /// Reinterprets the fj address as an fg allocator at the same address. This relies on the
    /// allocator living at offset zero.
    /// </summary>
    internal static unsafe StdNative.fg* ViewAsFgBase(StdNative.fj* self) { return (StdNative.fg*)self; }

    internal static unsafe StdNative.fg* ViewAsFgBaseRaw(StdNative.fj* self) { return (StdNative.fg*)self; }

    /// <summary>
    /// Does nothing, because there is no state to reset.
    /// </summary>
    internal static unsafe void ResetNodeVector(StdNative.fj* self) { }

    /// <summary>
    /// Does nothing with _Al.
    /// </summary>
    internal static unsafe void ReleaseNodeVectorAllocator(StdNative.fj* self, StdNative.fg* _Al) { }

    /// <summary>
    /// Copies the first 8 bytes of the ez object, the pointer kept at offset zero, into target and
    /// returns target.
    /// </summary>
    internal static unsafe StdNative.ev* CopyEzInto(StdNative.ez* self, StdNative.ev* target) { *(Int64*)target = *(Int64*)self; return target; }

    /// <summary>
    /// Releases Direction elements of 4 bytes each through gbm, which matches AllocateDirections.
    /// </summary>
    internal static unsafe void DeallocateDirections(StdNative.fk* self, GeneratedEnums.Direction.Direction* _Ptr, ulong _Count) { gbm(_Ptr, _Count, 4); }

    /// <summary>
    /// Returns other, with no state copied.
    /// </summary>
    internal static unsafe StdNative.fk* AssignDirectionAllocator(StdNative.fk* self, StdNative.fk* other, StdNative._Nil nil) { return other; }

    internal static unsafe GeneratedEnums.Direction.Direction** ViewAsDirectionPointers(StdNative.fm* self) { return (GeneratedEnums.Direction.Direction**)self; }

    internal static unsafe GeneratedEnums.Direction.Direction** ViewAsDirectionPointersRaw(StdNative.fm* self) { return (GeneratedEnums.Direction.Direction**)self; }

    /// <summary>
    /// Reinterprets the fm address as its fk allocator at offset zero.
    /// </summary>
    internal static unsafe StdNative.fk* ViewAsFkBase(StdNative.fm* self) { return (StdNative.fk*)self; }

    internal static unsafe StdNative.fk* ViewAsFkBaseRaw(StdNative.fm* self) { return (StdNative.fk*)self; }

    internal static unsafe void ResetDirectionVector(StdNative.fm* self) { }

    internal static unsafe void ReleaseDirectionVectorAllocator(StdNative.fm* self, StdNative.fk* _Al) { }

    /// <summary>
    /// Direction values need no destruction, so the range from _First to _Last is left untouched.
    /// </summary>
    internal static unsafe void ResetDirectionRange(StdNative.fa* self, GeneratedEnums.Direction.Direction* _First, GeneratedEnums.Direction.Direction* _Last) { }

    /// <summary>
    /// Copies the leading 64-bit pointer of fa into target.
    /// </summary>
    internal static unsafe StdNative.ew* CopyFaInto(StdNative.fa* self, StdNative.ew* target) { *(Int64*)target = *(Int64*)self; return target; }

    /// <summary>
    /// Releases 16-byte fp elements through gbm, which matches AllocateFpBlocks.
    /// </summary>
    internal static unsafe void DeallocateFpBlocks(StdNative.fn* self, StdNative.fp* _Ptr, ulong _Count) { gbm(_Ptr, _Count, 16); }

    internal static unsafe StdNative.fn* AssignFnAllocator(StdNative.fn* self, StdNative.fn* other, StdNative._Nil nil) { return other; }

    internal static unsafe StdNative.fp** ViewAsFpPointers(StdNative.fq* self) { return (StdNative.fp**)self; }

    internal static unsafe StdNative.fp** ViewAsFpPointersRaw(StdNative.fq* self) { return (StdNative.fp**)self; }

    internal static unsafe StdNative.fn* ViewAsFnBase(StdNative.fq* self) { return (StdNative.fn*)self; }

    internal static unsafe StdNative.fn* ViewAsFnBaseRaw(StdNative.fq* self) { return (StdNative.fn*)self; }

    internal static unsafe void ResetFpVector(StdNative.fq* self) { }

    internal static unsafe void ReleaseFpVectorAllocator(StdNative.fq* self, StdNative.fn* _Al) { }

    /// <summary>
    /// Copies the leading 64-bit pointer of fb into target.
    /// </summary>
    internal static unsafe StdNative.ex* CopyFbInto(StdNative.fb* self, StdNative.ex* target) { *(Int64*)target = *(Int64*)self; return target; }

    /// <summary>
    /// Reinterprets a PairHolder as the fg stored at its start.
    /// </summary>
    internal static unsafe StdNative.fg* ViewAsFgFromFv(StdNative.PairHolder* self) { return (StdNative.fg*)self; }

    internal static unsafe StdNative.fg* ViewAsFgFromFvRaw(StdNative.PairHolder* self) { return (StdNative.fg*)self; }

    /// <summary>
    /// Stores _Parg as a raw 64-bit value in the first 8 bytes of self and ignores _Pvector.
    /// ReadEvPointer returns the same value.
    /// </summary>
    internal static unsafe StdNative.ev* InitEvFromPointer(StdNative.ev* self, ATL.AtlStringSource* _Parg, StdNative._Container_base0* _Pvector) { *(Int64*)self = (Int64)_Parg; return self; }

    /// <summary>
    /// Returns self without reading _Al.
    /// </summary>
    internal static unsafe StdNative.fx* AssignFxAllocator(StdNative.fx* self, StdNative.fx* _Al) { return self; }

    /// <summary>
    /// Asks gaa for _Count elements of 8 bytes, passing true as the third argument. Memory from
    /// here goes back through DeallocateNodes with the same size.
    /// </summary>
    internal static unsafe ATL.AtlStringSource* AllocateNodes(StdNative.fg* self, ulong _Count) { return (ATL.AtlStringSource*)gaa(_Count, 8uL, true); }

    internal static unsafe StdNative.fy* ViewAsFyFromFj(StdNative.fj* self) { return (StdNative.fy*)self; }

    internal static unsafe StdNative.fy* ViewAsFyFromFjRaw(StdNative.fj* self) { return (StdNative.fy*)self; }

    /// <summary>
    /// 2305843009213693951 is ulong.MaxValue / 8, the largest count of 8-byte elements whose byte
    /// size still fits in 64 bits. That count times 8 is ulong.MaxValue minus 7.
    /// </summary>
    internal static unsafe ulong MaxSizeEz(StdNative.ez* self) { return 2305843009213693951uL; }

    internal static unsafe void DeallocateFxBlocks(StdNative.fx* self, ATL.AtlStringSource* _Ptr, ulong _Count) { gbm(_Ptr, _Count, 8); }

    internal static unsafe StdNative.fk* ViewAsFkFromFz(StdNative.PairSlot* self) { return (StdNative.fk*)self; }

    internal static unsafe StdNative.fk* ViewAsFkFromFzRaw(StdNative.PairSlot* self) { return (StdNative.fk*)self; }

    /// <summary>
    /// Same as InitEvFromPointer, but holds a Direction pointer.
    /// </summary>
    internal static unsafe StdNative.ew* InitEwFromDirection(StdNative.ew* self, GeneratedEnums.Direction.Direction* _Parg, StdNative._Container_base0* _Pvector) { *(Int64*)self = (Int64)_Parg; return self; }

    internal static unsafe StdNative.gb* AssignGbAllocator(StdNative.gb* self, StdNative.gb* _Al) { return self; }

    /// <summary>
    /// Asks gaa for _Count elements of 4 bytes.
    /// </summary>
    internal static unsafe GeneratedEnums.Direction.Direction* AllocateDirections(StdNative.fk* self, ulong _Count) { return (GeneratedEnums.Direction.Direction*)gaa(_Count, 4uL, true); }

    internal static unsafe StdNative.gc* ViewAsGcFromFm(StdNative.fm* self) { return (StdNative.gc*)self; }

    internal static unsafe StdNative.gc* ViewAsGcFromFmRaw(StdNative.fm* self) { return (StdNative.gc*)self; }

    /// <summary>
    /// ulong.MaxValue / 4, the count limit for 4-byte Direction elements. That count times 4 equals
    /// ulong.MaxValue minus 3.
    /// </summary>
    internal static unsafe ulong MaxSizeFa(StdNative.fa* self) { return 4611686018427387903uL; }

    internal static unsafe void DeallocateGbBlocks(StdNative.gb* self, GeneratedEnums.Direction.Direction* _Ptr, ulong _Count) { gbm(_Ptr, _Count, 4); }

    internal static unsafe StdNative.fn* ViewAsFnFromGd(StdNative.gd* self) { return (StdNative.fn*)self; }

    internal static unsafe StdNative.fn* ViewAsFnFromGdRaw(StdNative.gd* self) { return (StdNative.fn*)self; }

    /// <summary>
    /// Same as InitEvFromPointer, but holds an fp pointer.
    /// </summary>
    internal static unsafe StdNative.ex* InitExFromFp(StdNative.ex* self, StdNative.fp* _Parg, StdNative._Container_base0* _Pvector) { *(Int64*)self = (Int64)_Parg; return self; }

    internal static unsafe StdNative.gf* AssignGfAllocator(StdNative.gf* self, StdNative.gf* _Al) { return self; }

    /// <summary>
    /// Asks gaa for _Count elements of 16 bytes.
    /// </summary>
    internal static unsafe StdNative.fp* AllocateFpBlocks(StdNative.fn* self, ulong _Count) { return (StdNative.fp*)gaa(_Count, 16uL, true); }

    internal static unsafe StdNative.gg* ViewAsGgFromFq(StdNative.fq* self) { return (StdNative.gg*)self; }

    internal static unsafe StdNative.gg* ViewAsGgFromFqRaw(StdNative.fq* self) { return (StdNative.gg*)self; }

    /// <summary>
    /// ulong.MaxValue / 16, the count limit for 16-byte fp elements.
    /// </summary>
    internal static unsafe ulong MaxSizeFb(StdNative.fb* self) { return 1152921504606846975uL; }

    internal static unsafe void DeallocateGfBlocks(StdNative.gf* self, StdNative.fp* _Ptr, ulong _Count) { gbm(_Ptr, _Count, 16); }

    internal static unsafe StdNative.fy* ViewAsFyFromFv(StdNative.PairHolder* self) { return (StdNative.fy*)self; }

    internal static unsafe StdNative.fy* ViewAsFyFromFvRaw(StdNative.PairHolder* self) { return (StdNative.fy*)self; }

    /// <summary>
    /// Same limit as MaxSizeEz. The nil argument only picks this overload.
    /// </summary>
    internal static unsafe ulong MaxSizeFg(StdNative.fg* self, StdNative._Nil nil) { return 2305843009213693951uL; }

    /// <summary>
    /// Allocates 8-byte elements for the fx allocator, to be paired with DeallocateFxBlocks.
    /// </summary>
    internal static unsafe ATL.AtlStringSource* AllocateFxBlocks(StdNative.fx* self, ulong _Count) { return (ATL.AtlStringSource*)gaa(_Count, 8uL, true); }

    /// <summary>
    /// Returns self and ignores source.
    /// </summary>
    internal static unsafe StdNative.fx* OperatorAssignFx(StdNative.fx* self, StdNative.fx* source) { return self; }

    internal static unsafe StdNative.gc* ViewAsGcFromFz(StdNative.PairSlot* self) { return (StdNative.gc*)self; }

    internal static unsafe StdNative.gc* ViewAsGcFromFzRaw(StdNative.PairSlot* self) { return (StdNative.gc*)self; }

    /// <summary>
    /// The 4-byte-element limit, the same as MaxSizeFa.
    /// </summary>
    internal static unsafe ulong MaxSizeFk(StdNative.fk* self, StdNative._Nil nil) { return 4611686018427387903uL; }

    /// <summary>
    /// Allocates 4-byte elements for gb, to be paired with DeallocateGbBlocks.
    /// </summary>
    internal static unsafe GeneratedEnums.Direction.Direction* AllocateGbBlocks(StdNative.gb* self, ulong _Count) { return (GeneratedEnums.Direction.Direction*)gaa(_Count, 4uL, true); }

    internal static unsafe StdNative.gb* OperatorAssignGb(StdNative.gb* self, StdNative.gb* source) { return self; }

    internal static unsafe StdNative.gg* ViewAsGgFromGd(StdNative.gd* self) { return (StdNative.gg*)self; }

    internal static unsafe StdNative.gg* ViewAsGgFromGdRaw(StdNative.gd* self) { return (StdNative.gg*)self; }

    /// <summary>
    /// The 16-byte-element limit, the same as MaxSizeFb.
    /// </summary>
    internal static unsafe ulong MaxSizeFn(StdNative.fn* self, StdNative._Nil nil) { return 1152921504606846975uL; }

    /// <summary>
    /// Allocates 16-byte elements for gf, to be paired with DeallocateGfBlocks.
    /// </summary>
    internal static unsafe StdNative.fp* AllocateGfBlocks(StdNative.gf* self, ulong _Count) { return (StdNative.fp*)gaa(_Count, 16uL, true); }

    internal static unsafe StdNative.gf* OperatorAssignGf(StdNative.gf* self, StdNative.gf* source) { return self; }

    /// <summary>
    /// Limits for each element size match the element sizes used by the matching Allocate methods.
    /// </summary>
    internal static unsafe ulong MaxSizeFx(StdNative.fx* _Al) { return 2305843009213693951uL; }

    internal static unsafe ulong MaxSizeGb(StdNative.gb* _Al) { return 4611686018427387903uL; }

    internal static unsafe ulong MaxSizeGf(StdNative.gf* _Al) { return 1152921504606846975uL; }

    internal static unsafe ulong MaxSizeFxCount(StdNative.fx* self) { return 2305843009213693951uL; }

    internal static unsafe ulong MaxSizeGbCount(StdNative.gb* self) { return 4611686018427387903uL; }

    internal static unsafe ulong MaxSizeGfCount(StdNative.gf* self) { return 1152921504606846975uL; }

    /// <summary>
    /// Returns false for any arguments, and no fields are compared.
    /// </summary>
    internal static unsafe bool OperatorEqualFg(StdNative.fg* _Left, StdNative.fg* _Right) { return false; }

    /// <summary>
    /// Delegates to MoveSlotsUninitialized and passes self reinterpreted as the fg allocator. That
    /// call's result is returned unchanged.
    /// </summary>
    internal static unsafe ATL.AtlStringSource* EmplaceNodeAt(StdNative.ez* self, ATL.AtlStringSource* _First, ATL.AtlStringSource* _Last, ATL.AtlStringSource* _Ptr) { return MoveSlotsUninitialized(_First, _Last, _Ptr, (StdNative.fg*)self); }

    /// <summary>
    /// Takes the source range as two ev values by value and forwards them to gxa with the same
    /// allocator view.
    /// </summary>
    internal static unsafe ATL.AtlStringSource* EmplaceNodeRangeAt(StdNative.ez* self, StdNative.ev _First, StdNative.ev _Last, ATL.AtlStringSource* _Ptr) { return gxa(_First, _Last, _Ptr, (StdNative.fg*)self); }

    internal static unsafe bool OperatorEqualFk(StdNative.fk* _Left, StdNative.fk* _Right) { return false; }

    internal static unsafe bool OperatorEqualFn(StdNative.fn* _Left, StdNative.fn* _Right) { return false; }

    /// <summary>
    /// Delegates to MoveBlocksUninitialized, with self viewed as the fn allocator for the 16-byte
    /// fp elements.
    /// </summary>
    internal static unsafe StdNative.fp* EmplaceFpAt(StdNative.fb* self, StdNative.fp* _First, StdNative.fp* _Last, StdNative.fp* _Ptr) { return MoveBlocksUninitialized(_First, _Last, _Ptr, (StdNative.fn*)self); }

    /// <summary>
    /// Takes the range as ex values and forwards them to gxo.
    /// </summary>
    internal static unsafe StdNative.fp* EmplaceExAt(StdNative.fb* self, StdNative.ex _First, StdNative.ex _Last, StdNative.fp* _Ptr) { return gxo(_First, _Last, _Ptr, (StdNative.fn*)self); }

    /// <summary>
    /// Returns self, with nothing taken from _Right.
    /// </summary>
    internal static unsafe StdNative.fg* AssignFgFromFx(StdNative.fg* self, StdNative.fx* _Right) { return self; }

    /// <summary>
    /// Does nothing, because there is nothing to exchange.
    /// </summary>
    internal static unsafe void SwapFg(StdNative.fg* _Left, StdNative.fg* _Right) { }

    internal static unsafe StdNative.fk* AssignFkFromGb(StdNative.fk* self, StdNative.gb* _Right) { return self; }

    internal static unsafe void SwapFk(StdNative.fk* _Left, StdNative.fk* _Right) { }

    /// <summary>
    /// Direction elements need no destruction, so this does nothing.
    /// </summary>
    internal static unsafe void DestroyDirectionRange(GeneratedEnums.Direction.Direction* _First, GeneratedEnums.Direction.Direction* _Last, StdNative.fk* _Al) { }

    internal static unsafe StdNative.fn* AssignFnFromGf(StdNative.fn* self, StdNative.gf* _Right) { return self; }

    internal static unsafe void SwapFn(StdNative.fn* _Left, StdNative.fn* _Right) { }

    /// <summary>
    /// Swaps two pointer slots through a temporary using 64-bit reads and writes, which requires
    /// 8-byte pointers. If _Left holds A and _Right holds B, afterwards _Left holds B and _Right
    /// holds A. Passing the same slot twice leaves it unchanged.
    /// </summary>
    internal static unsafe void SwapCaptionOptionsPointers(GeneratedClasses.CCaptionOptions** _Left, GeneratedClasses.CCaptionOptions** _Right) { GeneratedClasses.CCaptionOptions* held = (GeneratedClasses.CCaptionOptions*)*(Int64*)_Left; *(Int64*)_Left = *(Int64*)_Right; *(Int64*)_Right = (Int64)held; }

    /// <summary>
    /// Same three-step swap for CInteropColor pointer slots.
    /// </summary>
    internal static unsafe void SwapInteropColorPointers(GeneratedClasses.CInteropColor** _Left, GeneratedClasses.CInteropColor** _Right) { GeneratedClasses.CInteropColor* held = (GeneratedClasses.CInteropColor*)*(Int64*)_Left; *(Int64*)_Left = *(Int64*)_Right; *(Int64*)_Right = (Int64)held; }

    /// <summary>
    /// Same three-step swap for shadow settings pointer slots.
    /// </summary>
    internal static unsafe void SwapShadowSettingsPointers(GeneratedClasses.CEffectSettingsShadow** _Left, GeneratedClasses.CEffectSettingsShadow** _Right) { GeneratedClasses.CEffectSettingsShadow* held = (GeneratedClasses.CEffectSettingsShadow*)*(Int64*)_Left; *(Int64*)_Left = *(Int64*)_Right; *(Int64*)_Right = (Int64)held; }

    /// <summary>
    /// Same three-step swap for border settings pointer slots.
    /// </summary>
    internal static unsafe void SwapBorderSettingsPointers(GeneratedClasses.CEffectSettingsBorder** _Left, GeneratedClasses.CEffectSettingsBorder** _Right) { GeneratedClasses.CEffectSettingsBorder* held = (GeneratedClasses.CEffectSettingsBorder*)*(Int64*)_Left; *(Int64*)_Left = *(Int64*)_Right; *(Int64*)_Right = (Int64)held; }

    /// <summary>
    /// Returns self unchanged.
    /// </summary>
    internal static unsafe StdNative.fg* IdentityFg(StdNative.fg* self) { return self; }

    internal static unsafe StdNative.fk* IdentityFk(StdNative.fk* self) { return self; }

    internal static unsafe StdNative.fn* IdentityFn(StdNative.fn* self) { return self; }

    internal static unsafe StdNative.fx* OperatorAssignFx(StdNative.fx* self) { return self; }

    internal static unsafe StdNative.gb* OperatorAssignGb(StdNative.gb* self) { return self; }

    internal static unsafe StdNative.gf* OperatorAssignGf(StdNative.gf* self) { return self; }

    /// <summary>
    /// Returns true for any arguments.
    /// </summary>
    internal static unsafe bool OperatorNotEqualFg(StdNative.fg* _Left, StdNative.fg* _Right) { return true; }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static unsafe StdNative.fg* ForwardFg(StdNative.fg* _Arg) { return _Arg; }

    internal static unsafe bool OperatorNotEqualFk(StdNative.fk* _Left, StdNative.fk* _Right) { return true; }

    /// <summary>
    /// Returns self and ignores first and last.
    /// </summary>
    internal static unsafe StdNative._Really_trivial_ptr_iterator_tag* ReturnDirectionIteratorTag(StdNative._Really_trivial_ptr_iterator_tag* self, GeneratedEnums.Direction.Direction** first, GeneratedEnums.Direction.Direction** last) { return self; }

    internal static unsafe StdNative.fk* ForwardFk(StdNative.fk* _Arg) { return _Arg; }

    internal static unsafe bool OperatorNotEqualFn(StdNative.fn* _Left, StdNative.fn* _Right) { return true; }

    internal static unsafe StdNative.fn* ForwardFn(StdNative.fn* _Arg) { return _Arg; }

    internal static unsafe StdNative.fx* ForwardFx(StdNative.fx* _Arg) { return _Arg; }

    /// <summary>
    /// Overload picked by the ar tag, and it also does nothing.
    /// </summary>
    internal static unsafe void SwapFg(StdNative.fg* left, StdNative.fg* right, StdNative.ar tag) { }

    internal static unsafe StdNative.gb* ForwardGb(StdNative.gb* _Arg) { return _Arg; }

    internal static unsafe void SwapFk(StdNative.fk* left, StdNative.fk* right, StdNative.ar tag) { }

    /// <summary>
    /// Overload picked by the co tag, and it leaves the Direction range untouched.
    /// </summary>
    internal static unsafe void DestroyDirectionRangeTagged(GeneratedEnums.Direction.Direction* first, GeneratedEnums.Direction.Direction* last, StdNative.fk* allocator, StdNative.co tag) { }

    internal static unsafe StdNative.gf* ForwardGf(StdNative.gf* _Arg) { return _Arg; }

    internal static unsafe void SwapFn(StdNative.fn* left, StdNative.fn* right, StdNative.ar tag) { }

    internal static unsafe GeneratedClasses.CCaptionOptions** ForwardCaptionOptionsPointer(GeneratedClasses.CCaptionOptions** _Arg) { return _Arg; }

    internal static unsafe GeneratedClasses.CInteropColor** ForwardInteropColorPointer(GeneratedClasses.CInteropColor** _Arg) { return _Arg; }

    internal static unsafe GeneratedClasses.CEffectSettingsShadow** ForwardShadowPointer(GeneratedClasses.CEffectSettingsShadow** _Arg) { return _Arg; }

    internal static unsafe GeneratedClasses.CEffectSettingsBorder** ForwardBorderPointer(GeneratedClasses.CEffectSettingsBorder** _Arg) { return _Arg; }

    /// <summary>
    /// Returns self and does not read _Right.
    /// </summary>
    internal static unsafe StdNative.fg* IdentityFg(StdNative.fg* self, StdNative.fg* _Right) { return self; }

    internal static unsafe StdNative.fk* IdentityFk(StdNative.fk* self, StdNative.fk* _Right) { return self; }

    internal static unsafe StdNative.fn* IdentityFn(StdNative.fn* self, StdNative.fn* _Right) { return self; }

    /// <summary>
    /// Returns true for any pair, and fields are not compared.
    /// </summary>
    internal static unsafe bool OperatorEqualFx(StdNative.fx* left, StdNative.fx* right) { return true; }

    internal static unsafe bool OperatorEqualGb(StdNative.gb* left, StdNative.gb* right) { return true; }

    internal static unsafe bool OperatorEqualGf(StdNative.gf* left, StdNative.gf* right) { return true; }

    internal static unsafe ATL.AtlStringSource* IdentityNode(ATL.AtlStringSource* _Src) { return _Src; }

    /// <summary>
    /// Writes _Src into the 8 bytes at _Dest and returns _Dest, so calls can be chained.
    /// </summary>
    internal static unsafe ATL.AtlStringSource** StoreNodePointer(ATL.AtlStringSource** _Dest, ATL.AtlStringSource* _Src) { *(Int64*)_Dest = (Int64)_Src; return _Dest; }

    internal static unsafe GeneratedEnums.Direction.Direction* IdentityDirection(GeneratedEnums.Direction.Direction* _Src) { return _Src; }

    /// <summary>
    /// Same store for a Direction pointer.
    /// </summary>
    internal static unsafe GeneratedEnums.Direction.Direction** StoreDirectionPointer(GeneratedEnums.Direction.Direction** _Dest, GeneratedEnums.Direction.Direction* _Src) { *(Int64*)_Dest = (Int64)_Src; return _Dest; }

    internal static unsafe StdNative.fp* IdentityFp(StdNative.fp* _Src) { return _Src; }

    /// <summary>
    /// Same store for an fp pointer.
    /// </summary>
    internal static unsafe StdNative.fp** StoreFpPointer(StdNative.fp** _Dest, StdNative.fp* _Src) { *(Int64*)_Dest = (Int64)_Src; return _Dest; }

    internal static unsafe ATL.AtlStringSource* IdentityNodeAddress(ATL.AtlStringSource* _Ptr) { return _Ptr; }

    /// <summary>
    /// Hands the single node at _Ptr to jsi. self is not read and no size is given.
    /// </summary>
    internal static unsafe void DeallocateNode(StdNative.fg* self, ATL.AtlStringSource* _Ptr) { jsi(_Ptr); }

    internal static unsafe StdNative.fp* IdentityFpAddress(StdNative.fp* _Ptr) { return _Ptr; }

    internal static unsafe StdNative.fg* IdentityFgArg(StdNative.fg* _Arg) { return _Arg; }

    internal static unsafe StdNative.fk* IdentityFkArg(StdNative.fk* _Arg) { return _Arg; }

    internal static unsafe StdNative.fn* IdentityFnArg(StdNative.fn* _Arg) => _Arg;

    /// <summary>
    /// Same three-step pointer swap for color replacement slots.
    /// </summary>
    internal static unsafe void SwapColorReplacementPointers(GeneratedClasses.CEffectColorReplacement** _Left, GeneratedClasses.CEffectColorReplacement** _Right) { GeneratedClasses.CEffectColorReplacement* held = (GeneratedClasses.CEffectColorReplacement*)*(Int64*)_Left; *(Int64*)_Left = *(Int64*)_Right; *(Int64*)_Right = (Int64)held; }

    /// <summary>
    /// Reads back the 64-bit pointer that InitEvFromPointer stored at offset zero.
    /// </summary>
    internal static unsafe ATL.AtlStringSource* ReadEvPointer(StdNative.ev* self) { return *(ATL.AtlStringSource**)self; }

    /// <summary>
    /// Reads back the Direction pointer stored by InitEwFromDirection.
    /// </summary>
    internal static unsafe GeneratedEnums.Direction.Direction* ReadEwDirection(StdNative.ew* self) { return *(GeneratedEnums.Direction.Direction**)self; }

    /// <summary>
    /// Reads back the fp pointer stored by InitExFromFp.
    /// </summary>
    internal static unsafe StdNative.fp* ReadExFp(StdNative.ex* self) { return *(StdNative.fp**)self; }

    /// <summary>
    /// Returns self and ignores source.
    /// </summary>
    internal static unsafe StdNative._Any_tag* ReturnAnyTag(StdNative._Any_tag* self, StdNative.co* source) { return self; }

    internal static unsafe StdNative._Really_trivial_ptr_iterator_tag* ReturnDirectionIteratorTagAlt(StdNative._Really_trivial_ptr_iterator_tag* self, GeneratedEnums.Direction.Direction** first, GeneratedEnums.Direction.Direction** last) { return self; }

    /// <summary>
    /// Same as DeallocateNode, but reached through the fx allocator.
    /// </summary>
    internal static unsafe void DeallocateFxNode(StdNative.fx* _Al, ATL.AtlStringSource* _Ptr) { jsi(_Ptr); }

    internal static unsafe GeneratedClasses.CEffectColorReplacement** ForwardColorReplacementPointer(GeneratedClasses.CEffectColorReplacement** _Arg) { return _Arg; }

    /// <summary>
    /// constructed becomes true only after the construct step returns, so the cleanup in finally
    /// runs only when ConstructStringSlot throws. The exception keeps propagating after that
    /// cleanup. A null _Ptr skips construction but still counts as success.
    /// </summary>
    internal static unsafe void ConstructNodeRangeGuarded(StdNative.fg* self, ATL.AtlStringSource* _Ptr, ATL.AtlStringSource* source) { ATL.AtlStringSource* original = _Ptr; bool constructed = false; try { if (_Ptr != null) { ConstructStringSlot(_Ptr, source); } constructed = true; } finally { if (!constructed) delete(original, _Ptr); } }

    /// <summary>
    /// Same guarded construction as ConstructNodeRangeGuarded.
    /// </summary>
    internal static unsafe void ConstructNodeRangeGuardedCopy(StdNative.fg* self, ATL.AtlStringSource* _Ptr, ATL.AtlStringSource* source) { ATL.AtlStringSource* original = _Ptr; bool constructed = false; try { if (_Ptr != null) { ConstructStringSlot(_Ptr, source); } constructed = true; } finally { if (!constructed) delete(original, _Ptr); } }

    /// <summary>
    /// Passes the node to jsi with no freeing.
    /// </summary>
    internal static unsafe void DestroyFxNode(StdNative.fx* self, ATL.AtlStringSource* _Ptr) { jsi(_Ptr); }

    /// <summary>
    /// jsi always runs first, then delete frees 8 bytes only when bit 0 of flags is set. The
    /// possibly freed pointer is returned.
    /// </summary>
    internal static unsafe void* DestroyNodeAndFree(ATL.AtlStringSource* self, UInt32 flags) { jsi(self); if ((flags & 1) != 0) delete(self, 8uL); return self; }

    internal static unsafe ATL.AtlStringSource* ForwardNodeArg(ATL.AtlStringSource* _Arg) { return _Arg; }

    /// <summary>
    /// Same guard as ConstructNodeRangeGuarded, through the fx allocator.
    /// </summary>
    internal static unsafe void ConstructFxNodeGuarded(StdNative.fx* _Al, ATL.AtlStringSource* _Ptr, ATL.AtlStringSource* source) { ATL.AtlStringSource* original = _Ptr; bool constructed = false; try { if (_Ptr != null) { ConstructStringSlot(_Ptr, source); } constructed = true; } finally { if (!constructed) delete(original, _Ptr); } }

    internal static unsafe ATL.AtlStringSource* ForwardNodeRef(ATL.AtlStringSource* _Arg) { return _Arg; }

    internal static unsafe void ConstructFxNodeGuardedCopy(StdNative.fx* _Al, ATL.AtlStringSource* _Ptr, ATL.AtlStringSource* source) { ATL.AtlStringSource* original = _Ptr; bool constructed = false; try { if (_Ptr != null) { ConstructStringSlot(_Ptr, source); } constructed = true; } finally { if (!constructed) delete(original, _Ptr); } }

    internal static unsafe StdNative.fp* ForwardFpArg(StdNative.fp* _Arg) { return _Arg; }

    internal static unsafe StdNative.fp* ForwardFpRef(StdNative.fp* _Arg) { return _Arg; }

    /// <summary>
    /// Same guard, through the fx allocator.
    /// </summary>
    internal static unsafe void ConstructFxNodeRangeGuarded(StdNative.fx* self, ATL.AtlStringSource* _Ptr, ATL.AtlStringSource* source) { ATL.AtlStringSource* original = _Ptr; bool constructed = false; try { if (_Ptr != null) { ConstructStringSlot(_Ptr, source); } constructed = true; } finally { if (!constructed) delete(original, _Ptr); } }

    internal static unsafe void ConstructFxNodeRangeGuardedCopy(StdNative.fx* self, ATL.AtlStringSource* _Ptr, ATL.AtlStringSource* source) { ATL.AtlStringSource* original = _Ptr; bool constructed = false; try { if (_Ptr != null) { ConstructStringSlot(_Ptr, source); } constructed = true; } finally { if (!constructed) delete(original, _Ptr); } }

    /// <summary>
    /// Does nothing, because there is no state to reset.
    /// </summary>
    internal static unsafe void ResetContainerBase(StdNative._Container_base0* self) { }

    internal static unsafe void ResetScreencastDialogBase(SnagitCommonInterop.IScreencastInfoDialog* self) { }

    /// <summary>
    /// Returns self without reading other.
    /// </summary>
    internal static unsafe SnagitCommonInterop.IScreencastInfoDialog* IdentityScreencastDialog(SnagitCommonInterop.IScreencastInfoDialog* self, SnagitCommonInterop.IScreencastInfoDialog* other) { return self; }

    /// <summary>
    /// Runs no cleanup step. Only bit 0 of flags decides whether delete frees 8 bytes.
    /// </summary>
    internal static unsafe void* DestroyScreencastDialog(SnagitCommonInterop.IScreencastInfoDialog* self, UInt32 flags) { if ((flags & 1) != 0) delete(self, 8uL); return self; }

    /// <summary>
    /// GCHandle.Alloc with no type argument creates a normal handle, which keeps the dialog
    /// reachable until the handle is freed. The handle's integer value goes into the first 8 bytes
    /// of self so native memory can hold it. Each allocation needs a matching FreeDialogHandle, or
    /// the dialog is never collected.
    /// </summary>
    internal static unsafe MsclrSupport.GcHandleWrapper* AllocateDialogHandle(MsclrSupport.GcHandleWrapper* self, SnagitCommonDotNet.ScreencastInfoDialog _ptr) { IntPtr handlePtr = (nint)GCHandle.Alloc(_ptr); *(Int64*)self = (Int64)handlePtr.ToPointer(); return self; }

    /// <summary>
    /// Rebuilds the GCHandle from the 64-bit value at self and casts its Target to the dialog type.
    /// A zero slot makes the conversion to GCHandle throw InvalidOperationException. A target of
    /// another type throws InvalidCastException, and a null target returns null.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SnagitCommonDotNet.ScreencastInfoDialog GetDialogFromHandle(gv* self) { nint handlePtr = new System.IntPtr(*(Int64*)self); GCHandle handle = (GCHandle)handlePtr; return (SnagitCommonDotNet.ScreencastInfoDialog)handle.Target; }

    /// <summary>
    /// Frees the handle and then writes 0 into the slot. A later read then fails on the zero value
    /// instead of using a freed handle. A second call on the same slot throws for the same reason.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeDialogHandle(gv* self) { nint handlePtr = new System.IntPtr(*(Int64*)self); GCHandle handle = (GCHandle)handlePtr; handle.Free(); *(Int64*)self = 0; }

    /// <summary>
    /// Same as AllocateDialogHandle, but writes into a gv slot.
    /// </summary>
    internal static unsafe gv* AllocateDialogHandleInto(gv* self, SnagitCommonDotNet.ScreencastInfoDialog target) { IntPtr handlePtr = (nint)GCHandle.Alloc(target); *(Int64*)self = (Int64)handlePtr.ToPointer(); return self; }

    /// <summary>
    /// True when the handle's target is not null. A zeroed slot throws rather than returning false.
    /// </summary>
    internal static unsafe bool HasDialog(MsclrSupport.GcHandleWrapper* self) { return GetDialogFromHandle((gv*)self) != null; }

    /// <summary>
    /// Same reading steps as GetDialogFromHandle, casting the target to the delegate proxy type.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SnagitCommonInterop.CScreencastInfoDialog.delegate_proxy_type GetDelegateProxyFromHandle(gw* self) { nint handlePtr = new System.IntPtr(*(Int64*)self); GCHandle handle = (GCHandle)handlePtr; return (SnagitCommonInterop.CScreencastInfoDialog.delegate_proxy_type)handle.Target; }

    /// <summary>
    /// Same as GetDelegateProxyFromHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SnagitCommonInterop.CScreencastInfoDialog.delegate_proxy_type GetDelegateProxyFromHandleCopy(gw* self) { nint handlePtr = new System.IntPtr(*(Int64*)self); GCHandle handle = (GCHandle)handlePtr; return (SnagitCommonInterop.CScreencastInfoDialog.delegate_proxy_type)handle.Target; }

    /// <summary>
    /// Frees the proxy handle and zeroes the slot, the same as FreeDialogHandle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeDelegateProxyHandle(gw* self) { nint handlePtr = new System.IntPtr(*(Int64*)self); GCHandle handle = (GCHandle)handlePtr; handle.Free(); *(Int64*)self = 0; }

    /// <summary>
    /// Allocates a handle whose target is null, so the slot holds a live handle before any proxy
    /// exists. SetDelegateProxyTarget can later retarget it without a new allocation.
    /// FreeDelegateProxyHandle must still release it.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe gw* AllocateNullDelegateHandle(gw* self) { IntPtr handlePtr = (nint)GCHandle.Alloc(null); *(Int64*)self = (Int64)handlePtr.ToPointer(); return self; }

    /// <summary>
    /// GcHandleWrapper and gv are read through the same cast, because both keep one 64-bit handle
    /// value at offset zero.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.ScreencastInfoDialog GetDialogValue(MsclrSupport.GcHandleWrapper* self) { return GetDialogFromHandle((gv*)self); }

    /// <summary>
    /// Same as GetDialogValue.
    /// </summary>
    internal static unsafe SnagitCommonDotNet.ScreencastInfoDialog GetDialogValueCopy(MsclrSupport.GcHandleWrapper* self) { return GetDialogFromHandle((gv*)self); }

    /// <summary>
    /// Routes through ReplaceDialog, so the old dialog may be disposed, and returns self for
    /// chaining.
    /// </summary>
    internal static unsafe MsclrSupport.GcHandleWrapper* AssignDialog(MsclrSupport.GcHandleWrapper* self, SnagitCommonDotNet.ScreencastInfoDialog _right) { ReplaceDialog(self, _right); return self; }

    /// <summary>
    /// Same as AssignDialog.
    /// </summary>
    internal static unsafe MsclrSupport.GcHandleWrapper* AssignDialogCopy(MsclrSupport.GcHandleWrapper* self, SnagitCommonDotNet.ScreencastInfoDialog _right) { ReplaceDialog(self, _right); return self; }

    /// <summary>
    /// Changes the target of the existing handle in place. The slot value stays the same, so every
    /// copy of it sees the new proxy.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe gw* SetDelegateProxyTarget(gw* self, SnagitCommonInterop.CScreencastInfoDialog.delegate_proxy_type target) { nint handlePtr = new System.IntPtr(*(Int64*)self); GCHandle handle = (GCHandle)handlePtr; handle.Target = target; return self; }

    /// <summary>
    /// Example: holding dialog A and given B, A is disposed if it is IDisposable, then the same
    /// handle is pointed at B. Given A while holding A, nothing happens. Given null, the current
    /// dialog is disposed and the target becomes null, so HasDialog then returns false. The handle
    /// itself is never freed here.
    /// </summary>
    internal static unsafe void ReplaceDialog(MsclrSupport.GcHandleWrapper* self, SnagitCommonDotNet.ScreencastInfoDialog _new_ptr) { if (GetDialogFromHandle((gv*)self) != _new_ptr) { if (GetDialogFromHandle((gv*)self) != null) { IDisposable disposable = GetDialogFromHandle((gv*)self) as IDisposable; if (disposable != null) disposable.Dispose(); } SetDialogHandleTarget((gv*)self, _new_ptr); } }

    /// <summary>
    /// Retargets the existing dialog handle in place, the same as SetDelegateProxyTarget.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe gv* SetDialogHandleTarget(gv* self, SnagitCommonDotNet.ScreencastInfoDialog target) { nint handlePtr = new System.IntPtr(*(Int64*)self); GCHandle handle = (GCHandle)handlePtr; handle.Target = target; return self; }

    /// <summary>
    /// Forwards both pointers to hch, reinterpreted as NativeCallbackVoidVoidHolder. This relies on
    /// NativeBlock2 starting with that layout.
    /// </summary>
    internal static unsafe void AssignDpValue(StdNative.NativeBlock2* self, StdNative.NativeBlock2* _Right) { hch((StdNative.NativeCallbackVoidVoidHolder*)self, (StdNative.NativeCallbackVoidVoidHolder*)_Right); }

    internal static unsafe StdNative.NativeBlock2* IdentityDp(StdNative.NativeBlock2* _Arg) { return _Arg; }

    internal static unsafe StdNative.NativeCallbackVoidVoidHolder* IdentityDx(StdNative.NativeCallbackVoidVoidHolder* _Arg) { return _Arg; }

    /// <summary>
    /// Returns self without reading other.
    /// </summary>
    internal static unsafe GeneratedClasses.IToasterInterop* IdentityToasterInterop(GeneratedClasses.IToasterInterop* self, GeneratedClasses.IToasterInterop* other) { return self; }

    /// <summary>
    /// Returns self without reading other.
    /// </summary>
    internal static unsafe GeneratedClasses.ITrackerbirdController* IdentityTrackerbirdController(GeneratedClasses.ITrackerbirdController* self, GeneratedClasses.ITrackerbirdController* other) { return self; }

    /// <summary>
    /// Returns self without reading other.
    /// </summary>
    internal static unsafe GeneratedClasses.IShareHistoryInterop* IdentityShareHistoryInterop(GeneratedClasses.IShareHistoryInterop* self, GeneratedClasses.IShareHistoryInterop* other) { return self; }
}
