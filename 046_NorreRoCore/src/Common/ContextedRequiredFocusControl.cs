/*
 * Adds DataContext to the focus-required entries of RequiredFocusControl: every key pairs the
 * element with the DataContext current when it was registered. Clearing, validation and per-entry
 * checks only count entries registered under the current DataContext, and the other entries stay
 * stored. The value of each entry is read as a bool, and only true counts as satisfied. Handling
 * of visual state and focus updates is suppressed while IsDataContextSwitch is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace NorreRo.Core.Common;

public class ContextedRequiredFocusControl : RequiredFocusControl
{
    static ContextedRequiredFocusControl()
    {
        // OneTimeNotify defaults to false for this type only.
        OneTimeNotifyProperty.OverrideMetadata(typeof(ContextedRequiredFocusControl), new UIPropertyMetadata(false));
    }

    private IEnumerable<ContextedFocusRequiredEntryKey> FocusRequiredEntriesKeys => FocusRequiredControlsEntries.Keys.OfType<ContextedFocusRequiredEntryKey>();

    protected override FocusRequiredEntryKey FocusRequiredEntryKeyProvider(UIElement item)
    {
        return new ContextedFocusRequiredEntryKey(item, DataContext);
    }

    protected override bool VisualStateChangedHandlingAllowed(UIElement element, bool oldValue, bool newValue)
    {
        // The element must also have an entry under the current DataContext, because
        // GetFocusRequiredEntryKey builds its key with DataContext.
        return !IsDataContextSwitch && FocusRequiredControlsEntries.Contains(GetFocusRequiredEntryKey(element)) && base.VisualStateChangedHandlingAllowed(element, oldValue, newValue);
    }

    protected override bool IsUpdateFocusHandlingAllowed(UIElement element)
    {
        return !IsDataContextSwitch && base.IsUpdateFocusHandlingAllowed(element);
    }

    protected override void LayoutUpdatedFocusRequiredControlsClear()
    {
        // == on object compares references, so only entries registered under this exact
        // DataContext instance are cleared. ToList copies the keys first because the dictionary is
        // changed inside the loop.
        foreach (var item in FocusRequiredEntriesKeys
                            .Where(x => x.DataContext == DataContext)
                            .ToList())
        {
            var element = item.Item;
            RemoveControlFocusHandlers(element);
            // Only entries whose value is true re-enable a disabled element; other elements keep
            // their enabled state.
            if (FocusRequiredControlsEntries[item] is bool navigation
                && navigation
                && !element.IsEnabled)
            {
                element.IsEnabled = true;
            }

            FocusRequiredControlsEntries.Remove(item);
        }
    }

    protected override bool IsAllEntriesFocusValid()
    {
        var toPreprocess = FocusRequiredEntriesKeys.Where(x => x.DataContext == DataContext).ToList();
        // No entries for the current DataContext count as valid.
        if (!toPreprocess.Any())
            return true;
        return toPreprocess.Select(x => FocusRequiredControlsEntries[x] is bool navigation
                                        && navigation)
                           .All(x => x);
    }

    protected override bool IsFocusEntryFocusedOrIgnored(DictionaryEntry entry, out UIElement element)
    {
        element = null;
        // An entry whose key or value has another type is treated as ignored.
        if (!entry.TryGetTypedEntryValues(out (ContextedFocusRequiredEntryKey EntryKey, bool Navigation) values))
            return true;

        var (EntryKey, Navigation) = values;

        element = EntryKey.Item;

        // Entries from another DataContext are ignored, but element is still set for the caller.
        if (EntryKey.DataContext != DataContext)
            return true;

        if (Navigation)
            return true;

        return false;
    }
}
