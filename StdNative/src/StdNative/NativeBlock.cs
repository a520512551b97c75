/*
 * Declares a 64-byte opaque value type whose static helper passes a block pointer to the native
 * destroy routine for the wstring-int callback.
 */
namespace StdNative
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [NativeCppClass]
    [UnsafeValueType]
    public struct NativeBlock
    {
        private long value;

        [SpecialName]
        public static unsafe void DestroyBlock(NativeBlock* block)
        {
            Module1.DestroyNativeCallbackWstringInt((NativeCallbackWstringInt*)block);
        }
    }
}
