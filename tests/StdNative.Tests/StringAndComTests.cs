/*
 * Tests for the Module1 interop helpers: text conversion to native strings and back, the wide and
 * BSTR marshallers, the refusal of too-long character counts, HRESULT checks, VARIANT copying, and
 * the hand-off of a marshal context's buffer.
 */
using System;
using System.Runtime.InteropServices;
using MsclrSupport.interop;
using Xunit;

namespace StdNative.Tests
{
    public unsafe class StringAndComTests
    {
        [Fact]
        public void CStringAndMarshallersCarryTheText()
        {
            // The title goes through a native structure and is read back, so non-ASCII characters
            // must survive both directions.
            var native = Module1.ToNativeDocumentInfo(new SnagitCommonDotNet.Outputs.DocumentInfo { Title = "Ünïcode ✓" });
            Assert.Equal("Ünïcode ✓", Module1.ReadAtlStringObject(&native->Title));

            char* unicode;
            char* bstr;
            using (new UnicodeStringMarshaller(&unicode, "wide"))
            using (new BstrStringMarshaller(&bstr, "basic"))
            {
                Assert.Equal("wide", new string(unicode));
                Assert.Equal("basic", new string(bstr));
                // A BSTR's length prefix counts bytes, so "basic" gives 5 chars × 2 = 10.
                Assert.Equal(10, ((int*)bstr)[-1]);
            }
        }

        [Fact]
        public void TooLongCountIsRefused()
        {
            // 0x80000000 is 2^31, one more than int.MaxValue.
            Assert.Throws<ArgumentOutOfRangeException>(() => Module1.CreateStringFromChars(null, 0x80000000ul));
        }

        [Fact]
        public void FailedHresultThrowsAndSuccessPasses()
        {
            // Only negative HRESULTs count as failures, so 0 and 1 must not throw.
            Module1.ThrowIfComFailed(0);
            Module1.ThrowIfComFailed(1);
            var error = Assert.Throws<COMException>(() => Module1.ThrowIfComFailed(unchecked((int)0x80004005)));
            Assert.Equal(unchecked((int)0x80004005), error.ErrorCode);
        }

        [Fact]
        public void AssignVariantCopiesTheValue()
        {
            // 24 bytes holds a VARIANT on 64-bit platforms.
            var source = Marshal.AllocHGlobal(24);
            var target = Marshal.AllocHGlobal(24);
            try
            {
                Marshal.GetNativeVariantForObject("text", source);
                Module1.AssignVariant((_variant_t*)target, (_variant_t*)source);
                Assert.Equal("text", Marshal.GetObjectForNativeVariant(target));
            }
            finally
            {
                Marshal.FreeHGlobal(source);
                Marshal.FreeHGlobal(target);
            }
        }

        [Fact]
        public void MarshalContextBufferIsHandedOnOnce()
        {
            // A zeroed long gives eight bytes of storage for the context.
            long context = 0;
            var details = (MsclrSupport.interop.details.MarshalContext*)&context;
            Module1.AllocateDetailsHandle(details, 16);
            sbyte* buffer = Module1.PeekDetailsHandle(details);

            // Pointers cannot be generic type arguments, so they are compared with Assert.True.
            Assert.True(buffer == Module1.DetachDetailsHandle(details));
            // After detaching, the context holds zero and the caller owns the buffer, freeing it
            // on the next line.
            Assert.Equal(0L, context);
            Module1.FreeNativeMemory(buffer);
        }
    }
}
