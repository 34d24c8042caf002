/*
 * View model for a dialog that picks weight sets: it wraps fetched weight set DTOs in selectable
 * models and tracks which are selected. It also derives the visible page from filter, sort and
 * pager settings. A filter change rebuilds the filtered list and resets the pager total. Sort and
 * pager changes only re-announce the WeightSets property, which sorts and pages the filtered list
 * each time it is read. Each selection change updates the selected list and runs a review before
 * SelectedCount is announced. Dispose detaches every event handler the class attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MediatR;
using NorreRo.CommonUi.ScreenElements.Pager;
using NorreRo.CommonUi.ScreenElements.Pager.Models;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.WPF.MVVM;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;


namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets
{
    public partial class AllWeightSetsWorkspace
        : HubValidableWorkspaceModel, IAllWeightSetWorkspace
    {
        private bool _initialized;

        private readonly IEnumerable<WeightSetDto> _initiallySelectedItems;
        private readonly IRequestCourier _courier;
        private readonly IOpinionMapper _weightSetOpinionMapper;
        private readonly List<WeightSetInfoModel> _allWeightSets = new List<WeightSetInfoModel>();
        private readonly List<WeightSetInfoModel> _selectedWeightSets = new List<WeightSetInfoModel>();
        private List<WeightSetInfoModel> _filteredWeightSets = new List<WeightSetInfoModel>();
        public int SelectedCount => _selectedWeightSets.Count;

        public IEnumerable<WeightSetInfoModel> WeightSets => GetDisplayableWeightSets();

        public IPager Pager { get; }

        public AllWeightSetFilterModel Filter { get; }

        public AllWeightSetSortModel Sort { get; }

        private RelayCommand _okCommand;
        /// <summary>
        /// Created on first access. OK stays disabled until at least one weight set is selected,
        /// and it closes the workspace with a true result.
        /// </summary>
        public ICommand OkCommand => _okCommand ?? (_okCommand = new RelayCommand(() => Close(result: true), () => _selectedWeightSets.Count > 0));

        /// <summary>
        /// Passes a null weight system, so the filter falls back to Avoirdupois.
        /// </summary>
        public AllWeightSetsWorkspace(IEnumerable<WeightSetDto> selectedItems, ILogger logger, IRequestCourier courier, IPager pager, IOpinionMapper weightSetOpinionMapper, AllWeightSetsTranslations translation, AllWeightSetFilterModel filter, AllWeightSetSortModel sort)
            : this(selectedItems, null, logger, courier, pager, weightSetOpinionMapper, translation, filter, sort)
        {

        }

        public AllWeightSetsWorkspace(IEnumerable<WeightSetDto> selectedItems, WeightSystem? selectedWeightSystem, ILogger logger, IRequestCourier courier, IPager pager, IOpinionMapper weightSetOpinionMapper, AllWeightSetsTranslations translation, AllWeightSetFilterModel filter, AllWeightSetSortModel sort)
            : base(logger, translation)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _weightSetOpinionMapper = weightSetOpinionMapper;
            Pager = pager ?? throw new ArgumentNullException(nameof(pager));
            Filter = filter ?? throw new ArgumentNullException(nameof(filter));
            _initiallySelectedItems = selectedItems ?? throw new ArgumentNullException(nameof(selectedItems));
            // The AfterChange handlers are attached only after this call, so any event it raises
            // does not reach FilterWeightSets here.
            Filter.SelectSystem(selectedWeightSystem ?? WeightSystem.Avoirdupois);
            Sort = sort ?? throw new ArgumentNullException(nameof(sort));
            Title = ChangeableString.Create(translation, x => x.Title);

            // Pager and Sort share one handler because they only change how the filtered list is
            // shown. Filter needs its own handler because it changes which items are in that list.
            Pager.AfterChange += WeightSetsOnAfterChange;
            Filter.AfterChange += FilterOnAfterChange;
            Sort.AfterChange += WeightSetsOnAfterChange;
        }

        private void FilterOnAfterChange(object sender, AfterChangeEventArgs e)
        {
            FilterWeightSets();
        }

        private void WeightSetsOnAfterChange(object sender, AfterChangeEventArgs e)
        {
            WeightSetsChanged();
        }

        private Result<Unit, IValidationState> PopulateWeightSets(WeightSetDto[] allWeightSets)
        {
            // Copies IsImported and InUse from each initially selected item onto the fetched DTO
            // with the same WeightSetNumber. Only the first match is used, and initial items with
            // no fetched counterpart are ignored.
            foreach (var initial in _initiallySelectedItems)
            {
                var e = allWeightSets.FirstOrDefault(x => x.WeightSetNumber == initial.WeightSetNumber);
                if (e != null)
                {
                    e.IsImported = initial.IsImported;
                    e.InUse = initial.InUse;
                }

            }
            foreach (var w in allWeightSets)
            {
                var model = new WeightSetInfoModel(w, _weightSetOpinionMapper);
                // The handler is attached before InitialPopulate. Whether initially selected
                // models reach _selectedWeightSets therefore depends on whether InitialPopulate
                // raises SelectionChanged.
                model.SelectionChanged += ModelOnSelectionChanged;
                model.Selected.InitialPopulate(_initiallySelectedItems.Any(x => x.WeightSetNumber == model.Dto.WeightSetNumber));
                _allWeightSets.Add(model);
            }
            // No filtering runs here, so WeightSets stays empty until FilterWeightSets is called.
            return ValidationStateBuilder.Pure();
        }

        private Result<Unit, IValidationState> ApplyReviewedWeightSets(IReadOnlyCollection<WeightSetDto> reviewedDtos)
        {
            // Reviewed DTOs are matched to existing models by WeightSetNumber, and unknown numbers
            // are skipped. The method then refilters, which also resets the pager total.
            foreach (var dto in reviewedDtos)
            {
                var e = _allWeightSets.FirstOrDefault(x => x.Dto.WeightSetNumber == dto.WeightSetNumber);
                if (e != null)
                {
                    e.UpdateOpinions(dto.Opinions);
                    e.UpdateSelectedEnabled();
                }
            }
            FilterWeightSets();
            return ValidationStateBuilder.Pure();
        }


        /// <summary>
        /// This is an async void event handler, so an exception from Review is not returned to the
        /// model that raised the event.
        /// </summary>
        private async void ModelOnSelectionChanged(object sender, EventArgs e)
        {
            var ws = (WeightSetInfoModel)sender;
            if (ws.Selected)
            {
                // Add does not check for duplicates, while Remove silently does nothing when the
                // model is absent.
                _selectedWeightSets.Add(ws);
            }
            else
            {
                _selectedWeightSets.Remove(ws);
            }
            // ConfigureAwait(true) resumes on the captured context, so the property change after
            // the review is raised there. SelectedCount is announced only after the review
            // finishes.
            await Review().ConfigureAwait(true);

            RaisePropertyChanged(nameof(SelectedCount));
        }

        private void WeightSetsChanged()
        {
            RaisePropertyChanged(nameof(WeightSets));
        }

        private void FilterWeightSets()
        {
            // The result is stored as a list snapshot. For example, if 25 of 40 models match, the
            // pager is told there are 25 records.
            _filteredWeightSets = _allWeightSets.Where(x => Filter.MatchesFilter(x)).ToList();
            Pager.SetTotalRecords(_filteredWeightSets.Count);
            WeightSetsChanged();
        }

        private IEnumerable<WeightSetInfoModel> GetDisplayableWeightSets()
        {
            // Sorting and paging run again on every read of WeightSets, so the result always
            // reflects the current sort and pager state.
            var result = Sort.Sort(_filteredWeightSets);
            result = result.Page(Pager);
            return result;
        }

        /// <summary>
        /// Builds a new read-only array on each read, with DTOs in the order they were selected.
        /// </summary>
        public IReadOnlyCollection<WeightSetDto> SelectedWeightSets => Array.AsReadOnly(_selectedWeightSets.Select(x => x.Dto).ToArray());

        private bool _isDisposed;
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Unhooking the models and the pager, filter and sort events means none of
                    // them keep calling into this workspace after it is disposed. The _isDisposed
                    // flag makes a second call skip this step, but the base Dispose still runs
                    // each time.
                    foreach (var ws in _allWeightSets)
                    {
                        ws.SelectionChanged -= ModelOnSelectionChanged;
                    }
                    Pager.AfterChange -= WeightSetsOnAfterChange;
                    Filter.AfterChange -= FilterOnAfterChange;
                    Sort.AfterChange -= WeightSetsOnAfterChange;
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
