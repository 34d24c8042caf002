/*
 * Gathers the evaluable state of a device update: one procedure state, one display-mode state, one
 * ConveyorState per conveyor, and two nullable flags. Flags and display-mode answers are carried
 * over from a previous DeviceState, so queries run only while a value is still unknown, or, for
 * the correction-factor flag, not yet true. EvaluateState first evaluates the children in a fixed
 * order. It then settles the flags through the request courier and the test-load calibration
 * repository.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.State
{
    using NorreRo.Common.Domain.StateManager;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.UpdateDevice;
    using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetAnyCorrectionFactorExists;
    using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using System;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;

    public class DeviceState : AbstractState<UpdateDeviceCommand>
    {
        private readonly ITestLoadCalibrationRepository _testLoadCalibrationRepository;

        public ProcedureState ProcedureState { get; }

        public DisplayModeState DisplayModeState { get; }

        public bool? CorrectionFactorTypeEnabled { get; set; }

        public bool? ConfiguredSpeedNotInSpeedUnitsEnabled { get; set; }

        private IRequestCourier RequestCourier { get; }

        public Collection<ConveyorState> ConveyorStates { get; } = new Collection<ConveyorState>();

        /// <summary>
        /// previousState may be null. Each ?. below then yields null, so the first evaluation
        /// queries every carried-over value afresh.
        /// </summary>
        public DeviceState(UpdateDeviceCommand obj, IRequestCourier requestCourier, DeviceState previousState, ITestLoadCalibrationRepository testLoadCalibrationRepository) :
            base(obj)
        {

            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            _testLoadCalibrationRepository = testLoadCalibrationRepository ?? throw new ArgumentNullException(nameof(testLoadCalibrationRepository));

            RequestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            ProcedureState = new ProcedureState(obj, requestCourier);
            DisplayModeState = new DisplayModeState(obj, requestCourier, previousState?.DisplayModeState.UseNonAWIControlInstrument, previousState?.DisplayModeState.IsEnabled);

            CorrectionFactorTypeEnabled = previousState?.CorrectionFactorTypeEnabled;
            ConfiguredSpeedNotInSpeedUnitsEnabled = previousState?.ConfiguredSpeedNotInSpeedUnitsEnabled;


            foreach (var conveyor in obj.Conveyors)
            {
                ConveyorStates.Add(new ConveyorState(conveyor, obj.HighResolutionByRange));
            }
        }

        public override async Task EvaluateState(CancellationToken cancellationToken)
        {
            await ProcedureState.EvaluateState(cancellationToken).ConfigureAwait(false);
            await DisplayModeState.EvaluateState(cancellationToken).ConfigureAwait(false);

            foreach (var itm in ConveyorStates)
            {
                await itm.EvaluateState(cancellationToken).ConfigureAwait(false);
            }

            // This query runs again whenever the flag is null or false, so a false never sticks.
            // For example, a previous false with no correction factor existing now gives true. If
            // the query fails, Tap is skipped and the flag keeps its carried-over value.
            if (CorrectionFactorTypeEnabled != true)
            {
                (await RequestCourier.Send(new GetAnyCorrectionFactorExistsQuery(), cancellationToken).ConfigureAwait(false))
                .Tap(cfExists => CorrectionFactorTypeEnabled = !cfExists);
            }

            // Unlike the flag above, this one is queried only while it is null. Once it is true or
            // false it is carried forward unchanged. It is true only when no test-load calibration
            // exists.
            if (ConfiguredSpeedNotInSpeedUnitsEnabled == null)
            {
                await _testLoadCalibrationRepository.AnyExistsAsync(cancellationToken)
                .Tap(exists => ConfiguredSpeedNotInSpeedUnitsEnabled = !exists).ConfigureAwait(false);
            }
        }
    }
}
