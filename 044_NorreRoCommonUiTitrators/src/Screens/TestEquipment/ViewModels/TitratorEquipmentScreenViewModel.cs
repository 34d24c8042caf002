/*
 * Drives the titrator test equipment step. It sets up the module's test equipment context, builds
 * one selectable entry per allowed equipment type, and turns each selection change into a set or
 * remove command. After every change it validates the current equipment set, and that outcome
 * joins the base view model's own check to decide whether the step is valid. Command results are
 * passed to RegisterNotifiedResult.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Common.Application.Titrators.Equipment.Dtos;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Screens.AdditionalEquipment;
using NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel;
using NorreRo.CommonUi.Titrators.Screens.TestEquipment.Factories;
using System.Windows.Data;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using Unit = MediatR.Unit;


namespace NorreRo.CommonUi.Titrators.Screens.TestEquipment.ViewModels
{
    public partial class TitratorEquipmentScreenViewModel : TestEquipmentBaseViewModel
    {
        private readonly IRequestCourier _courier;
        private readonly IDataValidator<AdditionalEquipmentSetDto> _validator;
        /// <summary>
        /// Holds the outcome of the last validation. It is false until Validate has finished once,
        /// so IsValid stays false if context creation fails and Validate never runs.
        /// </summary>
        private bool _canMoveToNextScreen;
        private readonly ITitratorEquipmentViewModelFactory _titratorEquipmentViewModelFactory;


        public TitratorEquipmentScreenViewModel(
            ILogger logger,
            EquipmentTranslations translation,
            IRequestCourier courier,
            ITitratorEquipmentViewModelFactory titratorEquipmentViewModelFactory,
            IDataValidator<AdditionalEquipmentSetDto> validator) : base(courier, logger, translation)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _titratorEquipmentViewModelFactory = titratorEquipmentViewModelFactory
                ?? throw new ArgumentNullException(nameof(titratorEquipmentViewModelFactory));
        }

        /// <summary>
        /// Both the latest validation of the equipment set and the base checks must pass before the
        /// step counts as valid.
        /// </summary>
        public override bool IsValid => _canMoveToNextScreen && base.IsValid;

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Tap runs its step only when the previous result succeeded, so a failed
            // InitializeTestEquipmentCommand skips both the base initialization and the
            // validation. ConfigureAwait(true) resumes on the caller's context.
            await CreateContext(cancellationToken)
                .Tap(_ => base.Initialize(cancellationToken))
                .Tap(_ => Validate(cancellationToken))
                .ConfigureAwait(true);
        }

        protected async Task Validate(CancellationToken cancellationToken)
        {
            // Finally runs whatever the validation returns, so a failure sets the flag back to
            // false just as a success sets it to true.
            await _validator.ValidateAsync(CreateDto(), cancellationToken)
                .Finally(result => _canMoveToNextScreen = result.IsSuccess)
                .ConfigureAwait(false);
        }

        public override ICollectionView CreateView()
        {
            // Returns no view while Equipment is null.
            if (Equipment == null)
            {
                return null;
            }

            // GetDefaultView returns the same view for the same collection on every call, so the
            // sort and group descriptions are cleared before being added; this keeps one of each
            // when CreateView runs again.
            var view = CollectionViewSource.GetDefaultView(Equipment);
            const string propertyKey = nameof(TitratorEquipmentViewModel.ComponentTypes);

            view.SortDescriptions.Clear();
            view.SortDescriptions.Add(new SortDescription { PropertyName = nameof(TitratorEquipmentViewModel.Order), Direction = ListSortDirection.Ascending });
            view.GroupDescriptions.Clear();
            // Entries are grouped by their ComponentTypes value and sorted by Order, the lowest
            // order value among their component types.
            view.GroupDescriptions.Add(new PropertyGroupDescription(propertyKey));

            return view;
        }

        /// <summary>
        /// Asks the module to set up its test equipment context before the screen loads its data.
        /// </summary>
        private Task<Result<Unit, IValidationState>> CreateContext(CancellationToken cancellationToken) =>
            _courier.Send(new InitializeTestEquipmentCommand(), cancellationToken);

        /// <summary>
        /// One entry per equipment type of the titrator configuration, limited to its component
        /// types; a configuration without that grouping gives null, as a null one does.
        /// </summary>
        public override EquipmentViewModel[] CreateEquipments(EquipmentConfigDto config) =>
            (config as TitatorEquipmentConfigDto)?.GroupedAllowedTypes
                .Select(group => _titratorEquipmentViewModelFactory.CreateEquipment(group.equipmentType, group.types, config.IsMultiSelection, this))
                .ToArray();

        /// <summary>
        /// A titrator module keeps one item per equipment type: the item chosen is set, a type left empty is removed
        /// (SetEquipmentCommand / RemoveEquipmentCommand); the step is validated again.
        /// </summary>
        public override async Task EquipmentSelectionChanged(EquipmentViewModel vm)
        {
            // Only the first selected item is sent; an empty selection removes the type from the
            // module.
            var equipment = vm.SelectedEquipment.FirstOrDefault();
            RegisterNotifiedResult(equipment == null
                ? await _courier.Send(new RemoveEquipmentCommand(vm.EquipmentType), CancellationToken.None).ConfigureAwait(true)
                : await _courier.Send(new SetEquipmentCommand(equipment), CancellationToken.None).ConfigureAwait(true));
            // Validation runs after each command, so IsValid follows the latest selection.
            await Validate(CancellationToken.None).ConfigureAwait(true);
        }

        public override async Task SingleEquipmentDiscarded(EquipmentViewModel vm, PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.EquipmentDto discardedElement)
        {
            // Discarding removes the equipment of the whole type; discardedElement itself is not
            // used in the command.
            RegisterNotifiedResult(await _courier.Send(new RemoveEquipmentCommand(vm.EquipmentType), CancellationToken.None).ConfigureAwait(true));
            await Validate(CancellationToken.None).ConfigureAwait(true);
        }

        /// <summary>
        /// Accepting the step hands the equipment chosen to the module (AcceptTestEquipmentCommand); a refusal keeps the step.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // The equipment set is read through CreateDto, the same data that Validate checks.
            var result = await _courier.Send(new AcceptTestEquipmentCommand(CreateDto().EquipmentSet), cancellationToken).ConfigureAwait(true);
            RegisterNotifiedResult(result);
            return result.IsSuccess;
        }

        protected override async Task ExecuteStoreForNextCertificate()
        {
            // StoreForNextCertificate.Value is sent as it stands, and the returned Unit result is
            // not inspected.
            await _courier.Send<Unit>(new SetStoreForNextCertificateCommand(StoreForNextCertificate.Value), CancellationToken.None)
                .ConfigureAwait(false);
        }
    }
}
