using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.CommonUi.Screens.SelectWeightSets;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.WeightSet;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Application.WeightSets.Commands;
using PRIRONOR.Certificates.BTR.Application.WeightSets.Queries;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices.Candidates;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Candidates;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BTR.Screens.WeightSet.ViewModel
{
    /// <summary>
    /// The weight sets chosen for the device under test (the device of the running device test): read, stored and
    /// judged for CMV under that device. Abandoning removes the device from the certificate.
    /// </summary>
    public class WeighingDeviceWeightSetsViewModel : SelectWeightSetsViewModel, IAbandonableWizardViewModel
    {
        private readonly IRequestCourier _courier;
        private readonly IWorkflowStateHook _workflowStateHook;

        public ViewModelProperty<bool> CanBeAbandoned { get; } = new ViewModelProperty<bool>(true, ViewModelPropertyOptions.Default);

        public WeighingDeviceWeightSetsViewModel(ILogger logger,
            IRequestCourier requestCourier,
            IWeightSetStoreService weightSetStoreService,
            IAllWeightSetWorkspaceFactory allWeightSetWorkspaceFactory,
            IVisualizationService visualizationService,
            IWeightSetModelFactory weightSetModelFactory,
            SelectWeightSetValidationTranslations validationTranslations,
            IWorkflowStateHook workflowStateHook)
            : base(logger, requestCourier, weightSetStoreService, allWeightSetWorkspaceFactory, visualizationService, weightSetModelFactory, validationTranslations)
        {
            _courier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
        }

        private DeviceId DeviceId => _workflowStateHook.GetState<DeviceTestWorkflowState>().DeviceId;

        protected override Task<Result<SelectedWeightSetsResponse, IValidationState>> SendGetSelectedWeightSetsQuery(CancellationToken cancellationToken)
        {
            return _courier.Send(new GetDeviceSelectedWeightSetsQuery { DeviceId = DeviceId }, cancellationToken);
        }

        protected override Task<Result<MassUnitOfMeasure, IValidationState>> SendGetUnitOfMeasureQuery(CancellationToken cancellationToken)
        {
            return _courier.Send(new GetDeviceUnitOfMeasureQuery(DeviceId), cancellationToken);
        }

        protected override Task<Result<Unit, IValidationState>> SendSetSelectedWeightSetsCommand(IReadOnlyCollection<WeightSetDto> weightSets, CancellationToken cancellationToken)
        {
            return _courier.Send(new SetDeviceSelectedWeightSetsCommand
            {
                WeightSets = new DeviceWeightSetsCandidate { DeviceId = DeviceId, WeightSets = weightSets, UseCmv = UseCmv.Value }
            }, cancellationToken);
        }

        protected override async Task EvaluateCmv(IReadOnlyCollection<WeightSetDto> weightSets, CancellationToken cancellationToken)
        {
            await _courier.Send(new GetDeviceCmvConfigurationQuery { DeviceId = DeviceId, WeightSets = weightSets }, cancellationToken)
                .Finally(result => UseCmv.RegisterValidatedResult(result, x => x.UseCmv))
                .ConfigureAwait(true);
        }

        public async Task<bool> Abandon(CancellationToken cancellationToken)
        {
            var result = await _courier.Send(new AbandonDeviceCommand { Device = new RemoveWeighingDeviceCandidate { DeviceId = DeviceId } }, cancellationToken)
                .ConfigureAwait(true);
            RegisterNotifiedResult(result);
            return result.IsSuccess;
        }
    }
}
