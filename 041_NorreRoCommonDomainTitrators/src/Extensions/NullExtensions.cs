namespace NorreRo.Common.Domain.Titrators.Extensions;

/// <summary>
/// Null checks written as calls on the value (the titrator handlers branch on them).
/// </summary>
public static class NullExtensions
{
    public static bool IsNull<T>(this T value) where T : class => value == null;

    public static bool IsNotNull<T>(this T value) where T : class => value != null;
}
