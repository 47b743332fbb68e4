/*
 * Declares an empty internal sealed attribute class, EmbeddedAttribute, with no members.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute { }
}
