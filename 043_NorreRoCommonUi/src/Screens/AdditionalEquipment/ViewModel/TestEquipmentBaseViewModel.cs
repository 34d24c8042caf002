/*
 * Coordinates a wizard step that shows one EquipmentViewModel per allowed equipment type and saves
 * the combined selection. Initialize fetches the configuration and lets the subclass create the
 * per-type view models. It then loads the stored test equipment and seeds each view model with the
 * items of its type, along with the store flag. As observer of every child, it answers each
 * selection change or discard, and the store command, by sending one command that holds the full
 * selection from all children plus the flag. The command's result is registered as the step's
 * notifications.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.Common.Application.AdditionalEquipment.Queries;
using NorreRo.CommonUi.ScreenElements.WeightsThumbnail;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetAllAllowedEquipment;
using MediatR;
using Unit = MediatR.Unit;
using NorreRo.Common.Domain.Extensions;
using System.ComponentModel;
using Castle.Core.Internal;
using CSharpFunctionalExtensions.ValueTasks;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetTestEquipment;
using NorreRo.Engine.Extensions;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel
{
    public abstract partial class TestEquipmentBaseViewModel : HubValidableWizardViewModel,
                                                               IEquipmentObserver
    {
        private           bool                _isDisposed;
        /// <summary>
        /// Carries the configuration and equipment queries as well as the save command.
        /// </summary>
        private readonly  IRequestCourier     _courier;

        public abstract ICollectionView CreateView();
        /// <summary>
        /// The created view models must get this instance as their observer; otherwise their
        /// changes never reach SetAdditionalEquipment.
        /// </summary>
        public abstract EquipmentViewModel[] CreateEquipments(EquipmentConfigDto config);

        /// <summary>
        /// Replaced as a whole in InitializeVM; EquipmentView is raised afterwards so that bindings
        /// pick up the new collection.
        /// </summary>
        protected ObservableCollection<EquipmentViewModel> Equipment { get; private set; } = new ObservableCollection<EquipmentViewModel>();

        public     ViewModelProperty<bool> StoreForNextCertificate              { get; set; }
        public     ICommand                StoreForNextCertificateCommand       { get; }
        /// <summary>
        /// Computed on every read, so CreateView runs again each time a binding queries it, for
        /// example after the raise in InitializeVM.
        /// </summary>
        public virtual ICollectionView EquipmentView => CreateView();

        protected TestEquipmentBaseViewModel(IRequestCourier courier,
                                             ILogger logger,
                                             EquipmentTranslations translation) : base(logger, translation)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            StoreForNextCertificate        = new ViewModelProperty<bool>(ViewModelPropertyOptions.Default);
            StoreForNextCertificateCommand = new RelayAsyncCommand(ExecuteStoreForNextCertificate);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // If the configuration query fails, Map skips InitializeVM and no view models are
            // created; the returned result is not inspected or registered here.
            await GetConfiguration(cancellationToken)
                 .Map(async config => await InitializeVM(config, cancellationToken))
                 .ConfigureAwait(false);
        }

        private async Task<Result<AdditionalEquipmentSetDto, IValidationState>> InitializeVM(EquipmentConfigDto config, CancellationToken cancellationToken)
        {
            // Equipment is assigned inside Pure before GetData runs, so the view models exist even
            // when loading fails. On success, each view model gets the stored items whose Type
            // equals its EquipmentType: two stored items of one type and one of another give those
            // two view models two items and one item. A null set leaves every view model empty and
            // skips the flag. EquipmentView is raised only on success.
            return await ValidationStateBuilder.Pure(Equipment = new ObservableCollection<EquipmentViewModel>(CreateEquipments(config)))
                                               .Bind(_ => GetData(cancellationToken).Tap(eqSet => Equipment.ForEach(vm => vm.Initialize(eqSet?.EquipmentSet.Where(eq => eq.Type == vm.EquipmentType))))
                                                                                    .TapIf(eqset => !(eqset is null),
                                                                                           eqSet => StoreForNextCertificate.Populate(eqSet.StoreForNextCertificate)))
                                               .Tap(_ => RaisePropertyChanged(nameof(EquipmentView)))
                                               .ConfigureAwait(false);
        }

        protected virtual async Task<Result<AdditionalEquipmentSetDto, IValidationState>> GetData(CancellationToken cancellationToken)
        {
            return await _courier.Send(new GetTestEquipmentQuery(), cancellationToken)
                               .ConfigureAwait(false);
        }

        public virtual async Task<Result<EquipmentConfigDto, IValidationState>> GetConfiguration(CancellationToken cancellationToken)
        {
            return await _courier.Send(new GetEquipmentConfigurationQuery(), cancellationToken)
                                 .ConfigureAwait(false);
        }

        /// <summary>
        /// Flattens every child's selection into one set, so each save carries all types and not
        /// just the type that changed.
        /// </summary>
        protected AdditionalEquipmentSetDto CreateDto()
        {
            return new AdditionalEquipmentSetDto
                   {
                       EquipmentSet = Equipment.SelectMany(vm => vm.SelectedEquipment).ToReadOnlyCollection(),
                       StoreForNextCertificate = StoreForNextCertificate.Value
                   };
        }

        /// <summary>
        /// Saves the whole selection and the store flag; the command's errors become the step's
        /// notifications.
        /// </summary>
        protected async Task SetAdditionalEquipment()
        {
            // The save runs with CancellationToken.None and cannot be cancelled.
            // ConfigureAwait(true) returns to the captured context before RegisterNotifiedResult
            // runs.
            var result = await _courier.Send(
                    new NorreRo.Common.Application.AdditionalEquipment.Commands.SetAdditionaEquipmentSet.SetAdditionalEquipmentSetCommand(CreateDto()),
                    CancellationToken.None)
                .ConfigureAwait(true);
            RegisterNotifiedResult(result);
        }

        /// <summary>
        /// The store command saves the full selection together with the flag's current value.
        /// </summary>
        protected virtual Task ExecuteStoreForNextCertificate()
        {
            return SetAdditionalEquipment();
        }

        /// <summary>
        /// Both observer callbacks ignore which child changed and what was discarded; every change
        /// resaves the whole set built by CreateDto.
        /// </summary>
        public virtual async Task EquipmentSelectionChanged(EquipmentViewModel vm)
        {
            await SetAdditionalEquipment().ConfigureAwait(false);
        }

        public virtual async Task SingleEquipmentDiscarded(EquipmentViewModel vm, EquipmentDto discardedElement)
        {
            await SetAdditionalEquipment().ConfigureAwait(false);
        }


        /// <summary>
        /// The step always accepts, because saving already happens on each change.
        /// </summary>
        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        protected override Task Init(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }


        /// <summary>
        /// Disposing each child detaches this instance as that child's observer. The _isDisposed
        /// guard makes this run once, while base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    Equipment.ForEach(vm => vm.Dispose());
                }

                _isDisposed = true;
            }

            // Call base class implementation.
            base.Dispose(disposing);
        }
    }
}
