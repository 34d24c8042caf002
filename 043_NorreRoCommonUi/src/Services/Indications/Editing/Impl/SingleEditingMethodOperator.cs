/*
 * Keeps a set of indication view models in step: when any element's manual-edit or
 * direct-connection flag turns false, that flag is switched off on every element. The operator
 * holds a replaceable collection and listens to each element's AfterChange events through two
 * handlers. Handlers are detached before the collection is cleared or replaced and on dispose.
 * SetElementsCollection does not subscribe the new items, so callers must subscribe each element
 * themselves or call ResubscribeToEditEnabledEvents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.Engine.Extensions;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Services.Indications.Editing.Impl;

public class SingleEditingMethodOperator<T> : IIndicationsEditableStateOperator<T>, IDisposable
    where T : IIndicationReadingViewModel
{
    private ICollection<T> _elements = new Collection<T>();

    public ICollection<T> Elements => _elements;

    public void SetElementsCollection(ICollection<T> elements)
    {
        // Detaching and emptying come first, so the collection object a caller passed in earlier
        // is cleared as well, not merely dropped.
        ClearIndications();
        _elements = elements;
    }

    /// <summary>
    /// Очистка коллекции показаний весоизмерительной и гирьевой установок 
    /// </summary>
    private void ClearIndications()
    {
        foreach (var indication in Elements)
        {
            UnsubscribeFromEditEnabledEvents(indication);
        }

        Elements.Clear();
    }

    public void SubscribeToManualEditEnabledEvents(IManualEditable element)
    {
        if (element is null)
        {
            return;
        }

        // Removing the handler first means a repeated subscribe never attaches it twice, so one
        // change triggers one evaluation.
        UnsubscribeFromManualEditEnabledEvents(element);
        element.ManualEditEnabled.AfterChange += EvaluateManualEditEnabled;
    }

    public void SubscribeToDirectConnectionEditEnabledEvents(IDirectConnectionEditable element)
    {
        if (element is null)
        {
            return;
        }

        // Same remove-then-add order as the manual flag, for the same reason.
        UnsubscribeFromDirectConnectionEditEnabledEvents(element);
        element.DirectConnectionEnabled.AfterChange += EvaluateDirectConnectionEditEnabled;
    }

    public void SubscribeToEditEnabledEvents(T indication)
    {
        SubscribeToManualEditEnabledEvents(indication);
        SubscribeToDirectConnectionEditEnabledEvents(indication);
    }

    public void UnsubscribeFromManualEditEnabledEvents(IManualEditable element)
    {
        if (element is null)
        {
            return;
        }

        element.ManualEditEnabled.AfterChange -= EvaluateManualEditEnabled;
    }

    public void UnsubscribeFromDirectConnectionEditEnabledEvents(IDirectConnectionEditable element)
    {
        if (element is null)
        {
            return;
        }

        element.DirectConnectionEnabled.AfterChange -= EvaluateDirectConnectionEditEnabled;
    }

    public void UnsubscribeFromEditEnabledEvents(T indication)
    {
        UnsubscribeFromManualEditEnabledEvents(indication);
        UnsubscribeFromDirectConnectionEditEnabledEvents(indication);
    }

    public void ResubscribeToEditEnabledEvents()
    {
        // Unsubscribing before subscribing restores exactly one handler per flag, including on
        // elements whose handlers were removed by an evaluation.
        foreach (var indication in Elements)
        {
            UnsubscribeFromEditEnabledEvents(indication);
            SubscribeToEditEnabledEvents(indication);
        }
    }

    private void EvaluateManualEditEnabled(object sender, AfterChangeEventArgs e)
    {
        // Only an explicit false goes on; true, null, or a sender that is not a
        // ViewModelProperty<bool?> returns here.
        if ((sender as ViewModelProperty<bool?>)?.Value ?? true)
        {
            return;
        }

        foreach (var indication in Elements)
        {
            // Both handlers are removed before Populate(false), so writing false cannot re-enter
            // an evaluation through that element; later changes are ignored until the elements are
            // subscribed again.
            UnsubscribeFromEditEnabledEvents(indication);
            indication.ManualEditEnabled.Populate(false);
        }
    }

    private void EvaluateDirectConnectionEditEnabled(object sender, AfterChangeEventArgs e)
    {
        // Same rule for the non-nullable flag: only a Value of false goes on.
        if ((sender as ViewModelProperty<bool>)?.Value ?? true)
        {
            return;
        }

        foreach (var indication in Elements)
        {
            UnsubscribeFromEditEnabledEvents(indication);
            indication.DirectConnectionEnabled.Populate(false);
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Disposing detaches the handlers and empties the collection the caller supplied.
            ClearIndications();
        }
    }
}
