/*
 * Defines two internal attributes that hold nullable annotation state as raw bytes: a per-member
 * array and a single per-context flag.
 */
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Can be applied only once per target and is not inherited by derived types.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Event |
        AttributeTargets.Field |
        AttributeTargets.GenericParameter |
        AttributeTargets.Parameter |
        AttributeTargets.Property |
        AttributeTargets.ReturnValue,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        // Holds the state of the annotation on the property, field or method type.
        public readonly byte[] NullableFlags;

        /// <summary>
        /// Wraps the single value in a one-element array, so NullableFlags is an array under both
        /// constructors.
        /// </summary>
        public NullableAttribute(byte value)
        {
            this.NullableFlags = new byte[] { value };
        }

        /// <summary>
        /// Stores the caller's array reference as given.
        /// </summary>
        public NullableAttribute(byte[] value)
        {
            this.NullableFlags = value;
        }
    }

    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Delegate |
        AttributeTargets.Interface |
        AttributeTargets.Method |
        AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        // Holds the state of the annotation on the containing context.
        public readonly byte Flag;

        /// <summary>
        /// Keeps one byte for the whole context, instead of the per-member array NullableAttribute
        /// stores.
        /// </summary>
        public NullableContextAttribute(byte value)
        {
            this.Flag = value;
        }
    }
}
