/*
 * Wraps one weight-set DTO as a selectable list item. It maps the DTO's opinions to display
 * messages and keeps the highest severity among them. Changes to Selected are re-raised as
 * SelectionChanged through a WeakEventSource. UpdateOpinions can later replace the opinions and
 * clears the selection on error. UpdateSelectedEnabled decides whether Selected may be changed and
 * must run after MessageSeverity is known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets
{
    public class WeightSetInfoModel : IWeightSetModel
    {
        private readonly IOpinionMapper _weightSetOpinionMapper;
        /// <summary>
        /// Not readonly because UpdateOpinions replaces the list.
        /// </summary>
        private List<OpinionMessage> _opinions;

        public event EventHandler<EventArgs> SelectionChanged
        {
            add { _selectionChanged.Subscribe(value); }
            remove { _selectionChanged.Unsubscribe(value); }
        }

        private readonly WeakEventSource<EventArgs> _selectionChanged = new WeakEventSource<EventArgs>();
        public ViewModelProperty<bool> Selected { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.Default);
        public bool IsEnabled { get; set; } = true;

        public WeightSetInfoModel(WeightSetDto dto, IOpinionMapper weightSetOpinionMapper)
        {
            Dto = dto ?? throw new ArgumentNullException(nameof(dto));
            _weightSetOpinionMapper = weightSetOpinionMapper ?? throw new ArgumentNullException(nameof(weightSetOpinionMapper));
            // A null opinion list on the DTO becomes an empty message list, and MessageSeverity
            // then stays null.
            _opinions = dto.Opinions?.Select(x => _weightSetOpinionMapper.MapOpinion(x)).ToList()
                        ?? new List<OpinionMessage>();
            MessageSeverity = dto.Opinions?.Count > 0
                  ? dto.Opinions.Max(x => x.Severity)
                 : (OpinionSeverity?) null;
            // UpdateSelectedEnabled reads HasError, so it runs only after MessageSeverity is set
            // above.
            Selected.AfterChange += SelectedOnAfterChange;
            UpdateSelectedEnabled();
        }

        private void SelectedOnAfterChange(object sender, AfterChangeEventArgs e)
        {
            // Re-raises the AfterChange arguments with this model as the sender.
            _selectionChanged?.Raise(this, e);
        }

        public void UpdateOpinions(IList<PRIRONOR.Certificates.DDD.Core.Opinions.Opinion> opinions)
        {
            // The DTO's opinions are overwritten in place. The opinions argument must not be null,
            // because Select would throw on it.
            Dto.Opinions = opinions;
            var mappedOpinions = opinions.Select(x => _weightSetOpinionMapper.MapOpinion(x)).ToList();
            _opinions = mappedOpinions?.Count > 0 ? mappedOpinions.ToList() : new List<OpinionMessage>();
            // Unlike the constructor, the severity here is taken from the mapped messages. This
            // does not recompute Selected.IsEnabled, so callers run UpdateSelectedEnabled when
            // that must follow.
            MessageSeverity = _opinions.Count > 0 ? _opinions.Max(x => x.Severity) : (OpinionSeverity?)null;
            if (HasError)
            {
                Selected.Populate(false);
            }
        }

        public void UpdateSelectedEnabled()
        {
            // Selection is possible only for a set with no error-level opinion that is neither
            // imported nor in use.
            Selected.IsEnabled = !HasError && !Dto.IsImported
                                 && !Dto.InUse;
        }

        public WeightSetDto Dto { get; }
        public OpinionSeverity? MessageSeverity { get; private set; }
        /// <summary>
        /// Sorted again on each enumeration, so the most severe messages come first.
        /// </summary>
        public IEnumerable<OpinionMessage> Opinions => _opinions.OrderByDescending(x => x.Severity);
        public bool HasError => MessageSeverity == OpinionSeverity.Error;
    }
}
