// Stand-in for the native editor host of StdNative (not rebuilt): the native functions that Module1
// calls (operator new/delete, the C++ runtime's allocation, CString, vector and std::function pieces,
// the generated classes' constructors and destructors, VARIANT and HRESULT helpers, the native sinks of
// the .NET events). Memory goes through Marshal.AllocHGlobal/FreeHGlobal, COM values through Marshal,
// a CString is a UTF-16 buffer after its length, a callable object holds a GCHandle to a managed delegate.
using System;
using System.Runtime.InteropServices;
using ATL;
using GeneratedClasses;
using SnagitCommonInterop;
using StdNative;

internal unsafe partial class Module1
{
    // operator new / delete and the C++ runtime's allocation
    internal static void* @new(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    internal static void delete(void* block, ulong size)
    {
        Marshal.FreeHGlobal((IntPtr)block);
    }

    // placement delete: the memory stays with its owner
    internal static void delete(void* block, void* place)
    {
    }

    internal static void* gaa(ulong count, ulong size, bool tryAlignment)
    {
        return @new(count * size);
    }

    internal static void gbm(void* block, ulong count, ulong size)
    {
        delete(block, count * size);
    }

    internal static sbyte* AllocateMarshalBuffer(ulong size)
    {
        return (sbyte*)@new(size);
    }

    internal static void FreeNativeMemory(sbyte* block)
    {
        if (block != null)
        {
            delete(block, 0);
        }
    }

    internal static T* Construct<T>(T* self) where T : unmanaged
    {
        *self = default(T);
        return self;
    }

    // CString: an int length, then the characters and a closing '\0'; the object points at the characters
    internal static AtlStringSource* ConstructAtlString(AtlStringSource* self, char* chars, int length)
    {
        byte* block = (byte*)@new((ulong)(8 + (length + 1) * 2));
        *(int*)block = length;
        self->_chars = (char*)(block + 8);
        for (int i = 0; i < length; i++)
        {
            self->_chars[i] = chars[i];
        }
        self->_chars[length] = '\0';
        return self;
    }

    internal static int GetAtlStringLength(AtlStringSource* self)
    {
        return self->_chars == null ? 0 : *(int*)((byte*)self->_chars - 8);
    }

    internal static char* GetAtlStringBuffer(AtlStringSource* self)
    {
        return self->_chars;
    }

    internal static void ConstructStringSlot(AtlStringSource* target, AtlStringSource* source)
    {
        // Unlike ATL's CString, whose copy shares the source's buffer and raises its reference
        // count, this stub always allocates a new header and copies every character, so two slots
        // never share one buffer.
        ConstructAtlString(target, source->_chars, GetAtlStringLength(source));
    }

    internal static void jsi(AtlStringSource* self)
    {
        if (self->_chars != null)
        {
            delete((byte*)self->_chars - 8, 0);
            self->_chars = null;
        }
    }

    // vectors: {first, last, end}
    internal static T* MoveSlotsUninitialized<T>(T* first, T* last, T* destination, void* allocator) where T : unmanaged
    {
        long bytes = (byte*)last - (byte*)first;
        Buffer.MemoryCopy(first, destination, bytes, bytes);
        return destination + (last - first);
    }

    internal static T* MoveBlocksUninitialized<T>(T* first, T* last, T* destination, void* allocator) where T : unmanaged
    {
        return MoveSlotsUninitialized(first, last, destination, allocator);
    }

    internal static AtlStringSource* gxa(ev first, ev last, AtlStringSource* destination, fg* allocator)
    {
        for (AtlStringSource* slot = ReadEvPointer(&first); slot != ReadEvPointer(&last); slot++, destination++)
        {
            ConstructStringSlot(destination, slot);
        }
        return destination;
    }

    internal static fp* gxo(ex first, ex last, fp* destination, fn* allocator)
    {
        return MoveBlocksUninitialized(ReadExFp(&first), ReadExFp(&last), destination, allocator);
    }

    internal static void* AllocateVector(void* vector, ulong count, ulong size)
    {
        byte* first = (byte*)gaa(count, size, true);
        for (ulong i = 0; i < count * size; i++)
        {
            first[i] = 0;
        }
        ((byte**)vector)[0] = first;
        ((byte**)vector)[1] = ((byte**)vector)[2] = first + count * size;
        return first;
    }

    internal static ulong VectorSize(void* vector, ulong size)
    {
        return (ulong)(((byte**)vector)[1] - ((byte**)vector)[0]) / size;
    }

    internal static void FreeVector(void* vector)
    {
        if (((byte**)vector)[0] != null)
        {
            gbm(((byte**)vector)[0], 0, 0);
        }
        Construct((SequenceBuffer*)vector);
    }

    internal static void gqy(ez* self)
    {
        for (AtlStringSource* slot = *(AtlStringSource**)self; slot != ((AtlStringSource**)self)[1]; slot++)
        {
            jsi(slot);
        }
        FreeVector(self);
    }

    internal static void grq(fa* self)
    {
        FreeVector(self);
    }

    internal static void gsi(fb* self)
    {
        FreeVector(self);
    }

    internal static void DestroySequenceBuffer(SequenceBuffer* self)
    {
        FreeVector(self);
    }

    internal static void AssignSequenceBuffer(SequenceBuffer* self, SequenceBuffer* right)
    {
        if (self != right)
        {
            FreeVector(self);
            ulong count = VectorSize(right, 4);
            uint* first = *(uint**)right;
            MoveSlotsUninitialized(first, first + count, (uint*)AllocateVector(self, count, 4), null);
        }
    }

    // std::function: its first pointer is a GCHandle to the managed delegate it calls
    internal static void ConstructCallback(void* holder, Delegate callback)
    {
        *(IntPtr*)holder = callback == null ? IntPtr.Zero : GCHandle.ToIntPtr(GCHandle.Alloc(callback));
    }

    internal static Delegate CallbackOf(void* holder)
    {
        return *(IntPtr*)holder == IntPtr.Zero ? null : (Delegate)GCHandle.FromIntPtr(*(IntPtr*)holder).Target;
    }

    internal static void DestroyCallback(void* holder)
    {
        if (*(IntPtr*)holder != IntPtr.Zero)
        {
            GCHandle.FromIntPtr(*(IntPtr*)holder).Free();
            *(IntPtr*)holder = IntPtr.Zero;
        }
    }

    internal static void hch(NativeCallbackVoidVoidHolder* self, NativeCallbackVoidVoidHolder* right)
    {
        if (self != right)
        {
            DestroyCallback(self);
            ConstructCallback(self, CallbackOf(right));
        }
    }

    internal static void InvokeNativeCallbackVoidVoidHolder(NativeCallbackVoidVoidHolder* self)
    {
        Action callback = (Action)CallbackOf(self);
        if (callback == null)
        {
            // A real empty std::function throws std::bad_function_call when called; this stub
            // throws a managed InvalidOperationException instead.
            throw new InvalidOperationException("bad function call");
        }
        callback();
    }

    internal static void DestroyNativeCallbackVoidVoidHolder(NativeCallbackVoidVoidHolder* self) => DestroyCallback(self);

    internal static void DestroyNativeCallbackVoidWstringHolder(NativeCallbackVoidWstringHolder* self) => DestroyCallback(self);

    internal static void DestroyNativeCallbackWstringWstringHolder(NativeCallbackWstringWstringHolder* self) => DestroyCallback(self);

    internal static void DestroyNativeCallbackWstringInt(NativeCallbackWstringInt* self) => DestroyCallback(self);

    /// <summary>
    /// A real std::exception_ptr copy shares ownership of the exception by raising its reference
    /// count, and destroying one drops that reference; here the copy only copies the bytes, and
    /// destroying only zeroes them.
    /// </summary>
    internal static void __ExceptionPtrCopy(exception_ptr* target, exception_ptr* source)
    {
        *target = *source;
    }

    internal static void __ExceptionPtrDestroy(exception_ptr* target)
    {
        Construct(target);
    }

    // VARIANT and HRESULT
    internal static void VariantInit(tagVARIANT* variant)
    {
        Construct(variant);
    }

    internal static int VariantCopy(tagVARIANT* target, tagVARIANT* source)
    {
        try
        {
            // OLE's VariantCopy first clears whatever the target already holds; this stub writes
            // over the target without clearing it, and copies by turning the source into a managed
            // object and back.
            Marshal.GetNativeVariantForObject(Marshal.GetObjectForNativeVariant((IntPtr)source), (IntPtr)target);
            return 0;
        }
        catch (Exception e)
        {
            return Marshal.GetHRForException(e);
        }
    }

    internal static void _com_issue_error(int hr)
    {
        // The native _com_issue_error throws a C++ _com_error; this stub throws a managed
        // COMException that carries the HRESULT in ErrorCode and has no message of its own.
        throw new COMException(null, hr);
    }

    // native interfaces: a vtable slot, then the reference count that Release lowers
    internal static void* CreateNativeInterface()
    {
        long* native = (long*)@new(16);
        native[0] = 0;
        native[1] = 1;
        return native;
    }

    internal static long ReleaseNativeInterface(void* native)
    {
        return --((long*)native)[1];
    }

    // unique pointers to the native wrappers
    internal static void ReleaseUniquePointer(void* pointer)
    {
        if (*(void**)pointer != null)
        {
            // A real unique_ptr reset runs the pointee's destructor before freeing it; this stub
            // only frees the memory and runs no destructor.
            delete(*(void**)pointer, 8);
            *(void**)pointer = null;
        }
    }

    internal static void ReleaseRawViewAlpha(RawViewAlphaSource* pointer) => ReleaseUniquePointer(pointer);
    internal static void ReleaseRawViewBeta(RawViewBetaSource* pointer) => ReleaseUniquePointer(pointer);
    internal static void ReleaseRawViewGamma(RawViewGammaSource* pointer) => ReleaseUniquePointer(pointer);
    internal static void ReleaseRawViewDelta(RawViewDeltaSource* pointer) => ReleaseUniquePointer(pointer);
    internal static void ReleaseRawViewEpsilon(RawViewEpsilonSource* pointer) => ReleaseUniquePointer(pointer);
    internal static void ReleaseRawViewZeta(RawViewZetaSource* pointer) => ReleaseUniquePointer(pointer);
    internal static void ReleaseRawViewEta(RawViewEtaSource* pointer) => ReleaseUniquePointer(pointer);
    internal static void ReleaseRawViewTheta(RawViewThetaSource* pointer) => ReleaseUniquePointer(pointer);
    internal static void ReleaseRawViewIota(RawViewIotaSource* pointer) => ReleaseUniquePointer(pointer);
    internal static void ReleaseRawViewKappa(RawViewKappaSource* pointer) => ReleaseUniquePointer(pointer);
    internal static void ReleaseRawViewLambda(RawViewLambdaSource* pointer) => ReleaseUniquePointer(pointer);
}
