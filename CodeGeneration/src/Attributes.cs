/*
 * Attributes that mark types for wrapper generation and properties to skip.
 * GenerateInteropAttribute stores a GenerateWrappers flag value and exposes it as two booleans.
 * The derived attributes each pass a fixed mode to the base. Every class carries
 * Conditional("DEBUG"), so a use of any of them is kept in metadata only when DEBUG is defined
 * where it is applied.
 */
using System;
using System.Diagnostics;

namespace CodeGeneration
{
    [Conditional("DEBUG")]
    [AttributeUsage(AttributeTargets.Property)]
    public class CodeGenerationIgnoreAttribute : Attribute
    {
    }

    [Conditional("DEBUG")]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Interface)]
    public class GenerateInteropAttribute : Attribute
    {
        private readonly GenerateWrappers _generationMode;

        /// <summary>
        /// Omitting the argument gives Both, so a bare use reports true for both wrapper
        /// properties.
        /// </summary>
        public GenerateInteropAttribute(GenerateWrappers mode = GenerateWrappers.Both)
        {
            _generationMode = mode;
        }

        /// <summary>
        /// HasFlag tests bits, so Both (1|2 = 3) yields true for both properties and None (0)
        /// yields false for both.
        /// </summary>
        public bool GenerateManagedWrapper => _generationMode.HasFlag(GenerateWrappers.ManagedWrapper);
        public bool GenerateUnmanagedWrapper => _generationMode.HasFlag(GenerateWrappers.UnmanagedWrapper);
    }

    [Conditional("DEBUG")]
    [AttributeUsage(AttributeTargets.Interface)]
    public class GenerateInteropControllerAttribute : GenerateInteropAttribute
    {
        /// <summary>
        /// Passes ManagedWrapper only, so GenerateUnmanagedWrapper reports false.
        /// </summary>
        public GenerateInteropControllerAttribute() : base(GenerateWrappers.ManagedWrapper)
        {
        }
    }

    [Conditional("DEBUG")]
    [AttributeUsage(AttributeTargets.Interface)]
    public class GenerateInteropInterfaceAttribute : GenerateInteropAttribute
    {
        public GenerateInteropInterfaceAttribute() : base(GenerateWrappers.UnmanagedWrapper)
        {
        }
    }

    [Conditional("DEBUG")]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum)]
    public class GenerateInteropDataObjectAttribute : GenerateInteropAttribute
    {
        public GenerateInteropDataObjectAttribute() : base(GenerateWrappers.Both)
        {
        }
    }
}
