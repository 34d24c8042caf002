using System.Text;
using System.Windows;

namespace NorreRo.Core.Common;

/// <summary>
/// Contexted <see cref="FocusRequiredEntryKey"/>
/// </summary>
/// <param name="Item">The actual <see cref="UIElement"/> whose focus behavior should be handled</param>
/// <param name="DataContext">The <see cref="DataContext"/> this element only has focus in</param>
public sealed record ContextedFocusRequiredEntryKey(UIElement Item, object DataContext) : FocusRequiredEntryKey(Item)
{
    protected override bool PrintMembers(StringBuilder builder)
    {
        // Adds DataContext to the record's ToString output. The separating comma is written only
        // when the base printed members.
        if(base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append($"{nameof(DataContext)} = ");
        builder.Append(DataContext);
        return true;
    }
}
