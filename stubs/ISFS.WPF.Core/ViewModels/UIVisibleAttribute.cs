// Stand-in for the ISFS.WPF.Core library (not served by any registry): only the members this program calls.
using System;

namespace ISFS.WPF.Core.ViewModels
{
    /// <summary>How a view model property shows in generated screens.</summary>
    public enum UIMetadata
    {
        Visible,
        Hidden
    }

    /// <summary>Marks a view model property with how it shows in generated screens.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class UIVisibleAttribute : Attribute
    {
        public UIVisibleAttribute(UIMetadata metadata)
        {
            Metadata = metadata;
        }

        public UIMetadata Metadata { get; }
    }
}
