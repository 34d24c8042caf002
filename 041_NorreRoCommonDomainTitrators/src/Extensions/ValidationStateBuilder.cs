/*
 * Static predicates that return a flag, its negation, null or non-null tests, and a non-blank
 * string check.
 */
namespace NorreRo.Common.Domain.Titrators.Extensions;

public static class ValidationStateBuilder
{
    public static bool IsTrue(bool arg) => arg;
    public static bool IsFalse(bool arg) => !arg;
    /// <summary>
    /// For a non-nullable value type T this is always false, while an empty Nullable&lt;T&gt;
    /// counts as null.
    /// </summary>
    public static bool IsNull<T>(T arg) => arg == null;
    public static bool IsNotNull<T>(T arg) => arg != null;
    public static bool IsNotNullOrWhiteSpace(string arg) => !string.IsNullOrWhiteSpace(arg);
}
