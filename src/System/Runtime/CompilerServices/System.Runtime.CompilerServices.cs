/*
 * Declares three internal attribute classes in System.Runtime.CompilerServices that hold a version
 * number or nullability flag bytes. Each can be applied only once per target and is not inherited.
 */
namespace System.Runtime.CompilerServices;

using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed class RefSafetyRulesAttribute(int version) : Attribute
{
    /// <summary>
    /// Set once from the primary constructor parameter.
    /// </summary>
    public int Version { get; } = version;
}

[AttributeUsage(
    AttributeTargets.Class
        | AttributeTargets.Event
        | AttributeTargets.Field
        | AttributeTargets.GenericParameter
        | AttributeTargets.Parameter
        | AttributeTargets.Property
        | AttributeTargets.ReturnValue,
    AllowMultiple = false,
    Inherited = false
)]
internal sealed class NullableAttribute : Attribute
{
    public readonly byte[] NullableFlags;

    public NullableAttribute(byte flag)
    {
        // A single flag is wrapped in a one-element array, so both constructors fill the same
        // field.
        NullableFlags = [flag];
    }

    public NullableAttribute(byte[] flags)
    {
        NullableFlags = flags;
    }
}

[AttributeUsage(
    AttributeTargets.Class
        | AttributeTargets.Delegate
        | AttributeTargets.Interface
        | AttributeTargets.Method
        | AttributeTargets.Struct,
    AllowMultiple = false,
    Inherited = false
)]
internal sealed class NullableContextAttribute : Attribute
{
    public readonly byte Flag;

    public NullableContextAttribute(byte flag)
    {
        Flag = flag;
    }
}
