/*
 * Runs a wizard step in which the user chooses weight sets and whether to use CMV. Init reads the
 * weighing device's unit of measure to get the weight system, then loads the stored selection,
 * keeps only sets that are still available and wraps them as models in Elements. If the list is
 * still empty, it opens the selection workspace. Adding and deleting replace or shrink Elements,
 * and both re-query the CMV configuration. After Init, every collection change renumbers each
 * model's Order from 1. Accept stores or clears the selection for the next certificate and, unless
 * the loaded selection was locked, sends it as the selected weight sets.
 */
namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Translations;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using NorreRo.Common.Domain.Extensions;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
    using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
    using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
    using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
    using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
    using PRIRONOR.Certificates.Shared.Enums;
    using PRIRONOR.Certificates.Shared.Repositories;
    using PRIRONOR.Certificates.Shared.Types;
    using Engine.Services;
    using Engine.ViewModels;
    using Engine.ViewModels.Wizard;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;
    using Castle.Core.Logging;
    using WeightSet;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using NorreRo.Engine.Extensions;

    /// <summary>
    /// The view model that serves as data context for the <see cref="SelectWeightSetsView"/>
    /// </summary>
    public class SelectWeightSetsViewModel : HubValidableWizardViewModel
    {
        private readonly IRequestCourier _courier;
        private readonly IWeightSetStoreService _weightSetStoreService;
        private readonly IAllWeightSetWorkspaceFactory _allWeightSetWorkspaceFactory;
        private readonly IVisualizationService _visualizationService;
        private readonly IWeightSetModelFactory _weightSetModelFactory;
        /// <summary>
        /// Holds the selection workspace only while Add runs, because Add releases it and sets the
        /// field back to null in its finally block.
        /// </summary>
        private IAllWeightSetWorkspace allWs;
        private RelayCommand _addCommand;
        private RelayCommand _sortDefaultCommand;
        private bool _isDisposed;
        /// <summary>
        /// Derived in Init from the device's unit of measure and passed to the workspace factory
        /// when Add builds a workspace.
        /// </summary>
        protected WeightSystem WeightSystem { get; set; }

        /// <summary>
        /// Gets the collection of elements
        /// </summary>
        public ObservableCollection<WeightSetModel> Elements { get; } =
            new ObservableCollection<WeightSetModel>();

        /// <summary>
        /// Gets whether elements are selected
        /// </summary>
        public bool AnyElementsSelected => Elements.Count > 0;
        /// <summary>
        /// Gets the add command
        /// </summary>
        public ICommand AddCommand => _addCommand ?? (_addCommand = new RelayCommand(async () => await Add().ConfigureAwait(true), CanAdd));
        /// <summary>
        /// Gets the sort default command
        /// </summary>
        public ICommand SortDefaultCommand => _sortDefaultCommand ?? (_sortDefaultCommand = new RelayCommand(SortDefault));

        /// <summary>
        /// Gets whether to use CMV.
        /// </summary>
        public ViewModelPropertyEx<bool> UseCmv { get; }

        /// <summary>
        /// Gets whether to save the selected weight sets.
        /// </summary>
        public ViewModelProperty<bool> SaveSelectedWeightSets { get; } =
            new ViewModelProperty<bool>(ViewModelPropertyOptions.Default);

        /// <summary>
        /// Initializes a new instance of <see cref="SelectWeightSetsViewModel"/>
        /// </summary>
        /// <param name="logger">The logger</param>
        /// <param name="courier">The request courier</param>
        /// <param name="weightSetStoreService">The weightset store service</param>
        /// <param name="allWeightSetWorkspaceFactory">The all weightset workspace factory</param>
        /// <param name="visualizationService">The visualization service</param>
        /// <param name="weightSetModelFactory">The weightset model factory</param>
        /// <param name="validationTranslations">The validation translations</param>
        public SelectWeightSetsViewModel(
            ILogger logger,
            IRequestCourier courier,
            IWeightSetStoreService weightSetStoreService,
            IAllWeightSetWorkspaceFactory allWeightSetWorkspaceFactory,
            IVisualizationService visualizationService,
            IWeightSetModelFactory weightSetModelFactory,
            SelectWeightSetValidationTranslations validationTranslations)
            : base(logger, validationTranslations)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _weightSetStoreService = weightSetStoreService ?? throw new ArgumentNullException(nameof(weightSetStoreService));
            _allWeightSetWorkspaceFactory = allWeightSetWorkspaceFactory ?? throw new ArgumentNullException(nameof(allWeightSetWorkspaceFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _weightSetModelFactory = weightSetModelFactory ?? throw new ArgumentNullException(nameof(weightSetModelFactory));
            // Built with the validation translations so that validated CMV query results can be
            // registered on it in EvaluateCmv.
            UseCmv = new ViewModelPropertyEx<bool>(nameof(UseCmv), validationTranslations, ViewModelPropertyOptions.Default);
        }

        /// <summary>
        /// Becomes false when the stored selection loads as locked. It disables the add command and
        /// makes Accept skip sending the selection. Any successful Add sets it back to true.
        /// </summary>
        private bool _isEditable = true;

        #region Command methods

        private bool CanAdd()
        {
            return _isEditable;
        }

        /// <summary>
        /// The workspace is seeded with the current DTOs and the weight system. Elements is
        /// replaced only when the modal call returns true.
        /// </summary>
        private async Task Add()
        {
            try
            {
                if (_visualizationService.ShowModalWorkspace(allWs ??
                    (allWs = _allWeightSetWorkspaceFactory.CreateWorkspace(Elements.Select(x => x.Dto), WeightSystem))))
                {
                    // Passing false unlocks the list, and the default token means the follow-up
                    // CMV query cannot be cancelled.
                    await SetElements(
                            allWs.SelectedWeightSets.Select(x => _weightSetModelFactory.CreateModel(x)),
                            false,
                            default)
                        .ConfigureAwait(true);
                }
            }
            finally
            {
                // Runs even when the modal throws or is dismissed, so the next Add builds a new
                // workspace from whatever Elements holds then.
                _allWeightSetWorkspaceFactory.ReleaseWorkspace(allWs);
                allWs = null;
            }
        }

        /// <summary>
        /// The list is rebuilt rather than sorted in place: it is cleared and refilled in comparer
        /// order. Once Init has subscribed SetElementsOrder, each Add renumbers Order so the
        /// numbers follow the new sequence.
        /// </summary>
        private void SortDefault()
        {
            var list = Elements.ToList();
            Elements.Clear();
            foreach (var item in list.OrderBy(x => x, SortComparers.DefaultComparer.Instance))
            {
                Elements.Add(item);
            }

            Elements.ForEach(x => { x.DeleteRequired += ModelDelete; });
            RaisePropertyChanged(nameof(Elements));
        }

        /// <summary>
        /// Whether the current object is valid
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // An empty list counts as invalid, so the step needs at least one weight set.
                if (Elements.Count > 0)
                {
                    return Elements.All(x => x.IsValid);
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        #region Courier methods

        /// <summary>
        /// The courier calls are virtual so a derived class can replace each query or command.
        /// </summary>
        protected virtual Task<Result<SelectedWeightSetsResponse, IValidationState>> SendGetSelectedWeightSetsQuery(CancellationToken cancellationToken)
        {
            return _courier.Send(new GetSelectedWeightSetsQuery(), cancellationToken);
        }

        protected virtual Task<Result<MassUnitOfMeasure, IValidationState>> SendGetUnitOfMeasureQuery(CancellationToken cancellationToken)
        {
            return _courier.Send(new GetWeighingDeviceUnitOfMeasureQuery(), cancellationToken);
        }

        protected virtual Task<Result<Unit, IValidationState>> SendSetSelectedWeightSetsCommand(
            IReadOnlyCollection<WeightSetDto> weightSets, CancellationToken cancellationToken)
        {
            // UseCmv.Value is read when the command is built, so the command carries the CMV flag
            // as it stands at accept time.
            return _courier.Send(new SetSelectedWeightSetsCommand
            {
                WeightSets = new SelectWeightSetsCandidate
                {
                    WeightSets = weightSets,
                    UseCmv = UseCmv.Value
                }
            },
            cancellationToken);
        }

        #endregion

        #region Overrides

        protected override async Task Init(CancellationToken cancellationToken)
        {
            // In this Result chain, a failed unit query skips both later steps. The weight system
            // is set before the stored selection is fetched.
            await SendGetUnitOfMeasureQuery(cancellationToken)
                .Tap((mum) =>
                {
                    WeightSystem = mum.System();
                })
                .Bind(async (mum) => await SendGetSelectedWeightSetsQuery(cancellationToken).ConfigureAwait(true))
                .Tap(async (result) =>
                {
                    // UseCmv gets its stored value first. InitializeWeightSets then re-evaluates
                    // it through SetElements whenever matching sets load.
                    UseCmv.InitialPopulate(result.UseCmv);
                    await InitializeWeightSets(result, cancellationToken).ConfigureAwait(true);
                })
            .ConfigureAwait(true);
        }


        protected virtual async Task InitializeWeightSets(SelectedWeightSetsResponse result, CancellationToken cancellationToken)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            // If the stored selection is empty, the available-sets query is skipped and Elements
            // stays empty.
            if (result.WeightSets.Value.Any())
            {
                var allWResult = await _courier.Send(new GetAvailableWeightSetsQuery(), cancellationToken).ConfigureAwait(true);
                if (allWResult.IsSuccess)
                {
                    // A stored set is kept only if an available set has the same WeightSystem and
                    // WeightSetNumber. For example, stored number 3 is dropped when no available
                    // set in that system has number 3. If the query fails, nothing is loaded.
                    await SetElements(
                            result.WeightSets.Value
                                .Where(c => allWResult.Value.Any(d => c.WeightSystem == d.WeightSystem && c.WeightSetNumber == d.WeightSetNumber))
                                .Select(x => _weightSetModelFactory.CreateModel(x)),
                            result.WeightSets.Locked,
                            cancellationToken)
                        .ConfigureAwait(true);
                }
            }

            // The subscription starts after the initial load, and the explicit call below numbers
            // the loaded models. From then on, every change renumbers them.
            Elements.CollectionChanged += SetElementsOrder;
            OrderElementsSequentially();
            // An empty list, whether nothing was stored or everything was filtered out, opens the
            // selection workspace at once.
            if (!Elements.Any())
            {
                await Add().ConfigureAwait(true);
            }
        }

        private async Task SetElements(IEnumerable<WeightSetModel> models, bool locked, CancellationToken cancellationToken)
        {
            // The models are materialised before Elements is cleared, so a lazy source is
            // enumerated once and before the list changes.
            var materialisedModels = models.ToArray();
            // Handlers are detached from the outgoing models so that a removed model can no longer
            // trigger ModelDelete.
            Elements.ForEach(x => { x.DeleteRequired -= ModelDelete; });
            Elements.Clear();
            Elements.AddRange(materialisedModels);
            // A locked selection disables each model and also turns off adding through
            // _isEditable.
            Elements.ForEach(x => { x.DeleteRequired += ModelDelete; x.IsEnabled = !locked; });
            _isEditable = !locked;
            await EvaluateCmv(Elements.Select(x => x.Dto).ToList(), cancellationToken).ConfigureAwait(false);
            RaisePropertyChanged(nameof(AnyElementsSelected));
            RaisePropertyChanged(nameof(IsValid));
        }

        protected virtual async Task EvaluateCmv(IReadOnlyCollection<WeightSetDto> weightSets, CancellationToken cancellationToken)
        {
            // Finally runs on success and failure alike, passing the whole result to UseCmv with a
            // selector for its UseCmv value.
            await _courier.Send(new GetCmvConfigurationQuery { WeightSets = weightSets }, cancellationToken)
                .Finally(result => UseCmv.RegisterValidatedResult(result, x => x.UseCmv))
                .ConfigureAwait(true);
        }

        private async void ModelDelete(object sender, EventArgs e)
        {
            // If the sender is not a model, nothing is removed, but CMV is still re-evaluated for
            // the unchanged list.
            if (sender is WeightSetModel model)
            {
                model.DeleteRequired -= ModelDelete;
                Elements.Remove(model);
            }
            // The event handler awaits until the CMV configuration has been fetched again for the
            // remaining sets. UseCmv therefore matches the list before the property notifications
            // go out.
            await EvaluateCmv(Elements.Select(x => x.Dto).ToList(), default).ConfigureAwait(true);
            RaisePropertyChanged(nameof(AnyElementsSelected));
            RaisePropertyChanged(nameof(IsValid));
        }

        private void SetElementsOrder(object sender, NotifyCollectionChangedEventArgs e)
        {
            OrderElementsSequentially();
        }

        private void OrderElementsSequentially()
        {
            // Numbering starts at 1, so three elements get Order 1, 2 and 3 in list sequence.
            var idx = 1;
            Elements.ForEach(x => x.Order.Populate(idx++));
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // Detaching first stops Order from being rewritten after the step is accepted.
            Elements.CollectionChanged -= SetElementsOrder;
            var items = Elements.Select(x => x.Dto).ToArray();
            // SaveSelectedWeightSets decides whether the chosen sets and CMV flag are kept for the
            // next certificate or the stored ones are cleared.
            if (SaveSelectedWeightSets.Value)
            {
                _weightSetStoreService.StoreForNextCertificate(items, (bool)UseCmv);
            }
            else
            {
                _weightSetStoreService.ClearStoreForNextCertificate();
            }
            // A locked selection returns true without sending anything, because the fixed
            // selection is left as it is. Otherwise the command's success decides the result.
            return _isEditable ? await SetSelectedWeightSets(items, cancellationToken).ConfigureAwait(true) : true;
        }

        protected async Task<bool> SetSelectedWeightSets(IReadOnlyCollection<WeightSetDto> ws, CancellationToken cancellationToken)
        {
            // Finally turns the command result into its success flag, so a failed command makes
            // Accept return false.
            return await SendSetSelectedWeightSetsCommand(ws, cancellationToken)
                .Finally(response => response.IsSuccess)
                .ConfigureAwait(true);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag ensures handlers are removed only once, while base.Dispose is still called
            // each time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    Elements.CollectionChanged -= SetElementsOrder;
                    Elements.ForEach(x => { x.DeleteRequired -= ModelDelete; });
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
