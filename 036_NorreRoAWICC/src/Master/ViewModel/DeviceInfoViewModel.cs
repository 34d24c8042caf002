/*
 * Loads device header data through the request courier and exposes it as bindable properties,
 * along with the configuration of the selected conveyor. Init fills the device fields from a
 * single device-header query. SelectedConveyorChanged sends a conveyor query and fills
 * SelectedConveyorConfiguration. AwiccMasterWizardViewModel creates one instance per screen,
 * awaits Init, and attaches it to screens that observe conveyors.
 */
namespace NorreRo.AWICC.Master.ViewModel
{
    using CSharpFunctionalExtensions;
    using NorreRo.AWICC.Master.Interfaces;
    using NorreRo.Engine.Extensions;
    using NorreRo.Engine.ViewModels;
    using NorreRo.Engine.Workflow.Screen;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConveyorHeaderInfo;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceHeaderInfo;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class DeviceInfoViewModel : ViewModel, IConveyorObserver, IInitializable
    {
        /// <summary>
        /// This courier serves both the one-off device query and every later conveyor query.
        /// </summary>
        private readonly IRequestCourier _mediator;

        public ViewModelProperty<string> SerialNumber { get; } = new ViewModelProperty<string>();

        public ViewModelProperty<string> Model { get; } = new ViewModelProperty<string>();

        public ViewModelProperty<string> Class { get; } = new ViewModelProperty<string>();

        public ViewModelProperty<string> UnitOfMeasure { get; } = new ViewModelProperty<string>();

        public ViewModelProperty<string> AWIType { get; } = new ViewModelProperty<string>();

        public ViewModelProperty<bool> BiDirectional { get; } = new ViewModelProperty<bool>();

        public ViewModelProperty<int> Lanes { get; } = new ViewModelProperty<int>();

        public ViewModelProperty<int> Conveyors { get; } = new ViewModelProperty<int>();

        public ViewModelProperty<string> BeltDirection { get; } = new ViewModelProperty<string>();

        /// <summary>
        /// Only SelectedConveyorChanged sets this, so it keeps its default until a conveyor is
        /// first selected.
        /// </summary>
        public ViewModelProperty<ConveyorHeaderConfigurationDto> SelectedConveyorConfiguration { get; } = new ViewModelProperty<ConveyorHeaderConfigurationDto>();

        public DeviceInfoViewModel(IRequestCourier mediator)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        public async Task Init(CancellationToken cancellationToken)
        {
            // Fields are assigned only when the query succeeds and returns a non-null read model;
            // otherwise every property keeps its previous value.
            await _mediator.Send(new GetDeviceHeaderInfoReadModelQuery(), cancellationToken)
                        .TapIf(result => result != null, result =>
                        {
                            SerialNumber.Value = result.SerialNumber;
                            Model.Value = result.ModelName;
                            Class.Value = result.Class;
                            UnitOfMeasure.Value = result.MassUnitOfMeasure;
                            AWIType.Value = result.AutomaticWeighingType;
                            Lanes.Value = result.NumberOfLanes;
                            Conveyors.Value = result.NumberOfConveyors;
                            BiDirectional.Value = result.IsBidirectional;
                            BeltDirection.Value = result.BeltDirection;
                        })
                        .ConfigureAwait(false);
        }

        public void SelectedConveyorChanged(int conveyorNumber, AwiccTestType awiccTestType)
        {
            // For example, conveyor 2 with a given test type requests that conveyor's header
            // configuration for that test type.
            var query = new GetConveyorHeaderInfoQuery(conveyorNumber, awiccTestType);

            // The query is not awaited: the method returns at once, and the configuration is
            // filled later, only if the result is successful.
            _mediator.Send(query).Tap(x => SelectedConveyorConfiguration.Populate(x));
        }
    }
}
