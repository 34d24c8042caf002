using System;
using System.Linq;
using System.Reflection;

namespace PRIRONOR.Certificates.Common.Diagnostics
{
    /// <summary>
    /// Marks a property that GetDebuggerDisplay leaves out (e.g. the DebuggerDisplay property itself).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DebuggerDisplayExcludeAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property whose value GetDebuggerDisplay shows through the value's own member named
    /// by Value (e.g. its DebuggerDisplay) instead of its ToString.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DebuggerDisplayIncludeAttribute : Attribute
    {
        public string Value { get; set; }
    }

    public static class DebuggerExtensions
    {
        /// <summary>
        /// Text for [DebuggerDisplay] that shows the object's DebuggerDisplay property.
        /// </summary>
        public const string DebuggerDisplay = "{DebuggerDisplay,nq}";

        /// <summary>
        /// "Name: value, ..." over the public readable properties, skipping indexers, the
        /// DebuggerDisplay property itself and properties marked [DebuggerDisplayExclude].
        /// </summary>
        /// <summary>
        /// The display text of target, called on the object that shows it.
        /// </summary>
        public static string GetDebuggerDisplay(this object obj, object target)
        {
            return target.GetDebuggerDisplay();
        }

        public static string GetDebuggerDisplay(this object obj)
        {
            if (obj == null) return "null";
            var parts = obj.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.Name != "DebuggerDisplay"
                            && p.GetCustomAttribute<DebuggerDisplayExcludeAttribute>() == null)
                .Select(p =>
                {
                    object value;
                    try { value = p.GetValue(obj); }
                    catch (Exception ex) { value = ex.GetType().Name; }
                    var include = p.GetCustomAttribute<DebuggerDisplayIncludeAttribute>();
                    if (value != null && !string.IsNullOrEmpty(include?.Value))
                    {
                        var member = value.GetType().GetProperty(include.Value,
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                        if (member != null) value = member.GetValue(value);
                    }
                    return p.Name + ": " + (value ?? "null");
                });
            return string.Join(", ", parts);
        }
    }
}
