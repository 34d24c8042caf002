/*
 * Presents the results of a dynamic repeatability test as screen properties and turns them back
 * into a candidate object. Initialize copies device and setup flags from a DTO, fills the result
 * values through SetResultData when results exist, registers six properties as validables and then
 * runs the base initialization. CreateCandidate reads the current property values, using zero for
 * missing numbers and ToString for the result values. Dispose unregisters the same six validables
 * once. Save does no work and reports success.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using Castle.Core.Logging;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;

namespace NorreRo.AWICC.Screens.DynamicRepeatability.ViewModel
{
    public class DynamicRepeatabilityTestResultsViewModel : HubValidableModel, IScreenElement
    {
        /// <summary>
        /// Set on the first Dispose call so the validables are removed only once, even if Dispose
        /// runs again.
        /// </summary>
        private bool _isDisposed;
        private readonly IRequestCourier _requestCourier;
        private readonly IWorkflowStateHook _workflowStateHook;
        /// <summary>
        /// Shared with the base class and with each ViewModelPropertyEx built in the constructor.
        /// </summary>
        private readonly DynamicRepeatabilityTranslations _translations;

        /// <summary>
        /// The Ex properties have no inline initializers because they need the translations, which
        /// are only available in the constructor.
        /// </summary>
        public ViewModelPropertyEx<TestResult> BeltSpeedDeviationResult { get; }
        public ViewModelPropertyEx<TestResult> InfeedBeltSpeedDeviationResult { get; }
        public ViewModelPropertyEx<TestResult> OutfeedBeltSpeedDeviationResult { get; }

        public ViewModelPropertyEx<TestResult> Result { get; }
        public ViewModelPropertyEx<TestResult> MIDResult { get; }
        public ViewModelPropertyEx<TestResult> SystematicErrorResult { get; }
        public ViewModelPropertyEx<TestResult> StandardDeviationResult { get; }
        public ViewModelPropertyEx<TestResult> MinMaxResult { get; }

        /// <summary>
        /// Unlike the other numbers, its Value goes into the candidate as is, and SetResultData can
        /// lock it against editing.
        /// </summary>
        public NumericViewModelPropertyEx<decimal> RecommendedCorrectionFactor { get; set; }
        /// <summary>
        /// These plain numeric properties need no translations, so they are created inline;
        /// SetResultData can set some of them to null.
        /// </summary>
        public NumericViewModelProperty<decimal> Mean { get; set; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> StandardDeviation { get; set; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> SystematicError { get; set; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> MPESystematicError { get; set; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> MPEStandardDeviation { get; set; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> MIDMPE { get; set; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> BeltSpeedDeviation { get; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> InfeedBeltSpeedDeviation { get; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> OutfeedBeltSpeedDeviation { get; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> MinError { get; set; } = new NumericViewModelProperty<decimal>();
        public NumericViewModelProperty<decimal> MaxError { get; set; } = new NumericViewModelProperty<decimal>(); 
        public ViewModelProperty<string> MassUnitOfMeasure { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> SpeedUnitOfMeasure { get; } = new ViewModelProperty<string>();
        /// <summary>
        /// The inverse of the device's catch-weigher flag.
        /// </summary>
        public ViewModelProperty<bool> IsCheckWeigher { get; } = new ViewModelProperty<bool>();
        public ViewModelProperty<bool> IsOimlCheckWeigher { get; } = new ViewModelProperty<bool>();

        /// <summary>
        /// Create a new instance of the Dynamic Repeatability Test Results View Model.
        /// </summary>
        /// <param name="logger">Logger service.</param>
        /// <param name="courier">Request courier service.</param>
        /// <param name="workflowStateHook">Workflow state hook.</param>
        /// <param name="translations">Translation provider service.</param>
        public DynamicRepeatabilityTestResultsViewModel(
            ILogger logger,
            IRequestCourier courier,
            IWorkflowStateHook workflowStateHook,
            DynamicRepeatabilityTranslations translations)
            : base(logger, translations, null)
        {
            // The arguments are checked before any property is built, so a missing translations
            // object fails here and not inside a property constructor.
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _requestCourier = courier ?? throw new ArgumentNullException(nameof(courier));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            // Each property gets its own name through nameof, together with the shared
            // translations.
            Result = new ViewModelPropertyEx<TestResult>(nameof(Result), _translations);
            MIDResult = new ViewModelPropertyEx<TestResult>(nameof(MIDResult), _translations);
            SystematicErrorResult = new ViewModelPropertyEx<TestResult>(nameof(SystematicErrorResult), _translations);
            StandardDeviationResult = new ViewModelPropertyEx<TestResult>(nameof(StandardDeviationResult), _translations);
            BeltSpeedDeviationResult = new ViewModelPropertyEx<TestResult>(nameof(BeltSpeedDeviationResult), _translations);
            InfeedBeltSpeedDeviationResult = new ViewModelPropertyEx<TestResult>(nameof(InfeedBeltSpeedDeviationResult), _translations);
            OutfeedBeltSpeedDeviationResult = new ViewModelPropertyEx<TestResult>(nameof(OutfeedBeltSpeedDeviationResult), _translations);
            MinMaxResult = new ViewModelPropertyEx<TestResult>(nameof(MinMaxResult), _translations);
            RecommendedCorrectionFactor = new NumericViewModelPropertyEx<decimal>(nameof(RecommendedCorrectionFactor), _translations);
        }

        /// <summary>
        /// Device and setup flags are set first, then the result values, and only then are the
        /// properties registered and the base initialization run, so registration and base
        /// initialization work with the loaded values.
        /// </summary>
        public async Task Initialize(DynamicRepeatabilityDto dto, CancellationToken cancellationToken)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }
            MassUnitOfMeasure.Value = dto.DeviceInfo.MassUnitOfMeasure;
            SpeedUnitOfMeasure.Value = dto.DeviceInfo.SpeedUnitOfMeasure;
            // For example, a catch weigher gives IsCheckWeigher false, so IsOimlCheckWeigher is
            // false even when the setup uses OIML tolerance.
            IsCheckWeigher.Value = !dto.DeviceInfo.IsCatchWeigher;
            IsOimlCheckWeigher.Value = dto.Setup.IsOimlTolerance && IsCheckWeigher.Value;
            // SetResultData reads dto.Results without checking it, so it is skipped when there are
            // no results and the properties keep their defaults.
            if (dto.Results != null)
            {
                SetResultData(dto);
            }

            // Only these six properties are registered; the three belt speed results are not.
            // Dispose removes the same six, so the two lists must be changed together.
            AddValidables(Result,
                SystematicErrorResult,
                StandardDeviationResult,
                MinMaxResult,
                RecommendedCorrectionFactor,
                MIDResult);
            // Nothing follows this await, so ConfigureAwait(false) has no effect on the code after
            // it in this method.
            await Initialize(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Only dto is checked for null; callers must make sure dto.Results and dto.Setup are
        /// present.
        /// </summary>
        public void SetResultData(DynamicRepeatabilityDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            BeltSpeedDeviation.Value = dto.Results.BeltSpeedDeviation;
            InfeedBeltSpeedDeviation.Value = dto.Results.InfeedBeltSpeedDeviation;
            OutfeedBeltSpeedDeviation.Value = dto.Results.OutfeedBeltSpeedDeviation;
            BeltSpeedDeviationResult.Value = dto.Results.BeltSpeedDeviationResult;
            InfeedBeltSpeedDeviationResult.Value = dto.Results.InfeedBeltSpeedDeviationResult;
            OutfeedBeltSpeedDeviationResult.Value = dto.Results.OutfeedBeltSpeedDeviationResult;
            Mean.Value = dto.Results.Mean.Value;
            RecommendedCorrectionFactor.SetValue(dto.Results.RecommendedCorrectionFactor);
            StandardDeviation.Value = dto.Results.StandardDeviation.Value;
            // An empty MPE value from the setup is stored as null rather than copied.
            MPEStandardDeviation.Value = dto.Setup.MPEStandardDeviation.IsEmpty ? null : dto.Setup.MPEStandardDeviation;
            MPESystematicError.Value = dto.Setup.MPESystematicError.IsEmpty ? null : dto.Setup.MPESystematicError;
            MIDMPE.Value = dto.Setup.MIDMPE;
            SystematicError.Value = dto.Results.SystematicError;
            Result.Value = dto.Results.Result;
            MIDResult.Value = dto.Results.MIDResult;
            StandardDeviationResult.Value = dto.Results.StandardDeviationResult;
            SystematicErrorResult.Value = dto.Results.SystematicErrorResult;

            // The observed error is optional; when it is null, MinMaxResult, MinError and MaxError
            // keep whatever values they already held.
            if (dto.Results.ObservedError != null)
            {
                MinMaxResult.Value = dto.Results.ObservedError.Result;
                MinError.Value = dto.Results.ObservedError.Min;
                MaxError.Value = dto.Results.ObservedError.Max;
            }
            // The correction factor can be edited only while the test is not completed; a
            // completed DTO locks it.
            RecommendedCorrectionFactor.IsEnabled = !dto.Completed;
        }

        /// <summary>
        /// Builds a snapshot from the current property values: numeric properties left null become
        /// 0, so a MinError never set by SetResultData is sent as 0; result properties are
        /// converted with ToString.
        /// </summary>
        public DynamicRepeatabilityTestResultsCandidate CreateCandidate()
        {
            return new DynamicRepeatabilityTestResultsCandidate
            {
                BeltSpeedDeviation = BeltSpeedDeviation.Value.GetValueOrDefault(),
                InfeedBeltSpeedDeviation = InfeedBeltSpeedDeviation.Value.GetValueOrDefault(),
                OutfeedBeltSpeedDeviation = OutfeedBeltSpeedDeviation.Value.GetValueOrDefault(),
                BeltSpeedDeviationResult = BeltSpeedDeviationResult.Value.ToString(),
                InfeedBeltSpeedDeviationResult = InfeedBeltSpeedDeviationResult.Value.ToString(),
                OutfeedBeltSpeedDeviationResult = OutfeedBeltSpeedDeviationResult.Value.ToString(),
                Mean = Mean.Value.GetValueOrDefault(),
                Result = Result.Value.ToString(),
                MIDResult = MIDResult.Value.ToString(),
                StandardDeviation = StandardDeviation.Value.GetValueOrDefault(),
                SystematicError = SystematicError.Value.GetValueOrDefault(),
                SystematicErrorResult = SystematicErrorResult.Value.ToString(),
                StandardDeviationResult = StandardDeviationResult.Value.ToString(),
                MinMaxResult = MinMaxResult.Value.ToString(),
                MinError = MinError.Value.GetValueOrDefault(),
                MaxError = MaxError.Value.GetValueOrDefault(),
                RecommendedCorrectionFactor = RecommendedCorrectionFactor.Value
            };
        }

        /// <summary>
        /// Standard dispose pattern: validables are removed only on an explicit Dispose (disposing
        /// true) and only the first time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(
                        Result,
                        SystematicErrorResult,
                        StandardDeviationResult,
                        MinMaxResult,
                        RecommendedCorrectionFactor,
                        MIDResult);
                }
                _isDisposed = true;
            }
            // The base dispose runs on every call, including repeated ones, so the base class must
            // handle being disposed more than once.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns a completed task with true right away, saves nothing and ignores the
        /// cancellation token.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }
    }
}
