/*
 * Bit flags for wrapper kinds, where Both sets both bits (1|2 = 3).
 */
using System;

namespace CodeGeneration
{
    [Flags]
    public enum GenerateWrappers
    {
        None = 0,
        ManagedWrapper = 1,
        UnmanagedWrapper = 2,
        Both = ManagedWrapper | UnmanagedWrapper
    }
}
