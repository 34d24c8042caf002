/*
 * Runs the AWICC weight-set selection screen on top of the shared selection view model and
 * supplies the queries and commands that model sends through the request courier. Init first
 * prepares the certificate's weight-set equipment, then runs the base initialization, and only
 * after that subscribes to changes of Elements. Each later change validates the current sets
 * together with the UseCmv choice. If the check passes, the sets are sent as the selected weight
 * sets, along with UseCmv and the store-for-next-certificate flag. Dispose removes the
 * subscription.
 */
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using MediatR;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;
using NorreRo.Common.Application;
using PRIRONOR.WPF.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Services;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceUnitOfMeasures;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.WeightSets.GetSelectedEquipmentWeightSets;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace NorreRo.AWICC.Screens.WeightSet.ViewModel
{
    public class WeightSetSelectionViewModel : SelectWeightSetsViewModel
    {
        /// <summary>
        /// This is the same courier that is passed to the base class. It is kept here to send the
        /// AWICC-specific requests below.
        /// </summary>
        private readonly IRequestCourier _mediator;
        private readonly IDataValidator<SelectWeightSetsCandidate> _selectionValidator;

        private bool _disposed;

        public WeightSetSelectionViewModel(ILogger logger, IRequestCourier requestCourier, IWeightSetStoreService weightSetStoreService,
            IAllWeightSetWorkspaceFactory allWeightSetWorkspaceFactory, IVisualizationService visualizationService, IWeightSetModelFactory weightSetModelFactory,
            IDataValidator<SelectWeightSetsCandidate> selectionValidator, WeightSetSelectionValidationTranslations validationTranslations) : base(logger, requestCourier, weightSetStoreService, allWeightSetWorkspaceFactory, visualizationService, weightSetModelFactory, validationTranslations)
        {
            _mediator = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            _selectionValidator = selectionValidator ?? throw new ArgumentNullException(nameof(selectionValidator));
        }

        protected override async Task Init(System.Threading.CancellationToken cancellationToken)
        {
            // The certificate's test equipment is created (seeded from the spec data) on first use;
            // the selection is read from and stored into it.
            await _mediator.Send(new PrepareWeightSetsEquipmentCommand(), cancellationToken).ConfigureAwait(false);
            // Subscribing only after base.Init means that changes to Elements made during base
            // initialization never reach SelectedWeightSetsChanged.
            await base.Init(cancellationToken).ConfigureAwait(false);
            Elements.CollectionChanged += SelectedWeightSetsChanged;
        }

        protected override Task<Result<SelectedWeightSetsResponse, IValidationState>> SendGetSelectedWeightSetsQuery(System.Threading.CancellationToken cancellationToken)
        {
            // The AWICC response is cast down to the shared response type. InitializeWeightSets
            // casts it back to read the extra flag.
            return _mediator.Send(new GetSelectedEquipmentWeightSetsQuery(), cancellationToken).Map(x => (SelectedWeightSetsResponse)x);
        }

        protected override Task<Result<Unit, IValidationState>> SendSetSelectedWeightSetsCommand(IReadOnlyCollection<WeightSetDto> weightSets, System.Threading.CancellationToken cancellationToken)
        {
            // UseCmv and SaveSelectedWeightSets are read at the moment of sending, so the command
            // carries their current values.
            return _mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = weightSets, UseCmv = UseCmv.Value, StoreForNextCertificate = SaveSelectedWeightSets.Value } }, cancellationToken);
        }

        protected override Task<Result<MassUnitOfMeasure, IValidationState>> SendGetUnitOfMeasureQuery(System.Threading.CancellationToken cancellationToken)
        {
            // Map runs the conversion only when the query succeeds. A failed result passes through
            // with its validation state.
            return _mediator.Send(new GetDeviceUnitOfMeasuresQuery(), cancellationToken).Map(x =>
            {
                MassUnitOfMeasureConverter.Instance.TryConvertToEnum(x.MassUnitOfMeasure, out MassUnitOfMeasure massUnitOfMeasure);
                return massUnitOfMeasure;
            });
        }

        protected override Task InitializeWeightSets(SelectedWeightSetsResponse result, System.Threading.CancellationToken cancellationToken)
        {
            // Only the AWICC response carries StoreForNextCertificate. Any other response type
            // leaves SaveSelectedWeightSets unchanged and goes straight to the base.
            if (result is SelectedEquipmentWeightSetsResponse awiccResponse)
            {
                SaveSelectedWeightSets.InitialPopulate(awiccResponse.StoreForNextCertificate);
            }
            return base.InitializeWeightSets(result, cancellationToken);
        }
        
        /// <summary>
        /// This handler runs once for each CollectionChanged event, so two separate edits mean two
        /// validations and up to two sends. After ConfigureAwait(false), SelectWeightsets may run
        /// on a thread other than the one that raised the event.
        /// </summary>
        private async void SelectedWeightSetsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!await CheckSelectionConstraints().ConfigureAwait(false)) return;
            SelectWeightsets();
        }

        /// <summary>
        /// The selection validator's verdict on the current elements and the UseCmv choice.
        /// </summary>
        private async Task<bool> CheckSelectionConstraints()
        {
            // CancellationToken.None means this validation cannot be cancelled.
            var result = await _selectionValidator.ValidateAsync(CreateSelectionCandidate(), System.Threading.CancellationToken.None).ConfigureAwait(false);
            return result.IsSuccess;
        }

        /// <summary>
        /// Sends the current elements as the certificate's selected weight sets.
        /// </summary>
        private void SelectWeightsets()
        {
            // The task is discarded, so the handler does not wait for the save and does not
            // observe its outcome here.
            _ = SetSelectedWeightSets(Elements.Select(x => x.Dto).ToArray(), System.Threading.CancellationToken.None);
        }

        private SelectWeightSetsCandidate CreateSelectionCandidate()
        {
            // ToArray takes a snapshot of the DTOs at this moment, so later edits to Elements do
            // not change the candidate being validated.
            return new SelectWeightSetsCandidate
            {
                WeightSets = Elements.Select(x => x.Dto).ToArray(),
                UseCmv = UseCmv.Value
            };
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls unsubscribe only once, while base.Dispose
            // still runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    Elements.CollectionChanged -= SelectedWeightSetsChanged;
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
