/*
 * Exercises the GC-handle slots through which native structs hold managed objects. A local long is
 * reinterpreted as a ReferenceHolder or DelegateHolder, so the slot's raw value can be checked
 * directly after freeing. The first test walks one slot through write, read, replace, clear and
 * free in that order. The second checks when a replaced target is disposed.
 */
using System;
using MsclrSupport;
using SnagitCommonDotNet.Outputs;
using SnagitCommonDotNet.ShareHistory;
using Xunit;

namespace StdNative.Tests
{
    public unsafe class GcHandleTests
    {
        /// <summary>
        /// The class is empty because only object identity matters to the Same checks.
        /// </summary>
        private class ShareHistory : IShareHistoryInterop
        {
        }

        private class Outputter : IOutputterInterop, IDisposable
        {
            /// <summary>
            /// Counts Dispose calls so the test can see whether a replaced target was disposed.
            /// </summary>
            public int Disposals;

            public void Dispose() => Disposals++;
        }

        [Fact]
        public void HolderAllocatesGetsSetsReplacesTestsAndFreesItsHandle()
        {
            long slot = 0;
            // The holder is just one 64-bit value on the stack, so the test can inspect it after
            // FreeShareHistoryHandle.
            var holder = (ReferenceHolder*)&slot;
            var first = new ShareHistory();
            var second = new ShareHistory();

            Module1.WriteShareHistoryHandle(holder, first);
            Assert.Same(first, Module1.ReadShareHistoryHandle(holder));
            Assert.True(Module1.HasShareHistory(holder));

            Module1.CopyShareHistoryHandle(holder, second);
            Assert.Same(second, Module1.GetShareHistoryFromHandle(holder));

            Module1.SetShareHistoryTarget(holder, null);
            // A null target makes HasShareHistory return false.
            Assert.False(Module1.HasShareHistory(holder));

            Module1.FreeShareHistoryHandle(holder);
            // Freeing the handle zeroes the slot.
            Assert.Equal(0L, slot);
        }

        [Fact]
        public void ReplacingTheTargetDisposesTheOldOneButAssigningTheSameKeepsIt()
        {
            long slot = 0;
            var holder = (DelegateHolder*)&slot;
            var old = new Outputter();
            Module1.StoreOutputterHandle(holder, old);

            // Assigning the object that is already held does not dispose it.
            Module1.AssignOutputterHandle(holder, old);
            Assert.Equal(0, old.Disposals);

            var replacement = new Outputter();
            // Replacing the target with a different object disposes the old one once and stores
            // the new one.
            Module1.ReplaceOutputter(holder, replacement);
            Assert.Equal(1, old.Disposals);
            Assert.Same(replacement, Module1.ReadOutputterHandle(holder));
            Module1.FreeOutputterHandle(holder);
        }
    }
}
