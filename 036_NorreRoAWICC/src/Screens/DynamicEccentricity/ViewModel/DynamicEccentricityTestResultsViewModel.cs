/*
 * Holds the results of a dynamic eccentricity test for display: left, right and repeatability
 * measurements, their pass or fail outcomes, the tolerances and the mass unit. A caller passes a
 * DynamicEccentricityTestDto to Initialize, which sets flags from the device info, copies the
 * results through SetResultData when they exist, and then runs the parameterless Initialize, which
 * asks the mediator for the device units and overwrites the mass unit. SetResultData creates the
 * two observed-error child view models on first need, hands them this instance's MassUnitOfMeasure
 * property, and reuses them on later calls. CreateCandidate turns four displayed values back into
 * a candidate object, and Dispose releases the child view models.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceUnitOfMeasures;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;

namespace NorreRo.AWICC.Screens.DynamicEccentricity.ViewModel
{
    /// <summary>
    ///     <see cref="HubValidableModel" /> that allows the input of the Tests results
    /// </summary>
    public class DynamicEccentricityTestResultsViewModel : HubValidableModel,
        IScreenElement,
        IInitializable,
        IDisposable
    {
        #region Fields

        /// <summary>
        /// Guards Dispose so the child view models are released at most once, even if Dispose is
        /// called repeatedly.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Used only by the parameterless Initialize to fetch the device units of measure.
        /// </summary>
        private readonly IMediator _mediator;
        /// <summary>
        /// Kept so that SetResultData can build translated titles for the child view models it
        /// creates later.
        /// </summary>
        private readonly DynamicEccentricityTranslations _translations;

        #endregion

        #region Properties

        /// <summary>
        /// Stays null until SetResultData receives a non-null EccentricityError, so anything bound
        /// to it must tolerate null.
        /// </summary>
        public DynamicTestObservedErrorResultViewModel EccentricityError { get; private set; }

        public DynamicTestObservedErrorResultViewModel DynamicTestError { get; private set; }

        /// <summary>
        /// Every decimal? result below stays null until SetResultData copies a value into it.
        /// </summary>
        public ViewModelProperty<decimal?> LeftMeanIndication { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> LeftSystematicError { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> LeftStandardDeviation { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> LeftErrorValue { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        /// <summary>
        /// Every TestResult property starts as NotTested and keeps that value if no results are
        /// ever supplied.
        /// </summary>
        public ViewModelProperty<TestResult> LeftStandardDeviationResult { get; } = new ViewModelProperty<TestResult>(TestResult.NotTested, ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<TestResult> LeftSystematicErrorResult { get; } = new ViewModelProperty<TestResult>(TestResult.NotTested, ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> RightMeanIndication { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> RightStandardDeviation { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> RightSystematicError { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> RightErrorValue { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<TestResult> RightStandardDeviationResult { get; } = new ViewModelProperty<TestResult>(TestResult.NotTested, ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<TestResult> RightSystematicErrorResult { get; } = new ViewModelProperty<TestResult>(TestResult.NotTested, ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> RepeatabilityMeanIndication { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> RepeatabilityMeanError { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> RepeatabilityStandardDeviation { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> RepeatabilityStandardDeviationMpe { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> RepeatabilitySystematicErrorMpe { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<TestResult> DynamicCalibrationResult { get; } = new ViewModelProperty<TestResult>(TestResult.NotTested, ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<TestResult> RepeatabilityStandardDeviationResult { get; } = new ViewModelProperty<TestResult>(TestResult.NotTested, ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<TestResult> RepeatabilitySystematicErrorResult { get; } = new ViewModelProperty<TestResult>(TestResult.NotTested, ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<string> MassUnitOfMeasure { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.NEEDS_REBUILD);

        /// <summary>
        /// Only Initialize(dto) sets this, and only ever to true, so once set it stays true for the
        /// life of the instance.
        /// </summary>
        public ViewModelProperty<bool> IsOimlOneThirdPackageTest { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.NEEDS_REBUILD);
        /// <summary>
        /// Derived in SetResultData from DynamicCalibrationResult rather than from any tolerance
        /// value.
        /// </summary>
        public ViewModelProperty<bool> HasTolerance { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.NEEDS_REBUILD);
        public ViewModelProperty<bool> IsCatchweigher { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.NEEDS_REBUILD);

        /// <summary>
        /// Assigned only inside the one-third package branch of Initialize(dto), as the inverse of
        /// the catchweigher flag.
        /// </summary>
        public ViewModelProperty<bool> IsToleranceCheckweigher { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.NEEDS_REBUILD);
        
        /// <summary>
        /// Filled from the setup tolerances, not from the measured results.
        /// </summary>
        public ViewModelProperty<decimal?> SystematicErrorMpe { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        public ViewModelProperty<decimal?> StandardDeviationMpe { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.NEEDS_REBUILD);

        #endregion

        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="mediator"></param>
        /// <param name="translations"></param>
        public DynamicEccentricityTestResultsViewModel(ILogger logger, IMediator mediator, DynamicEccentricityTranslations translations) : base(logger, translations, null)
        {
            // The mediator and the translations are both required, but the logger is passed to the
            // base class unchecked.
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        #endregion

        #region IInitializable Members

        /// <summary>
        /// ConfigureAwait(true) resumes on the captured context, so SetValue runs back on the
        /// calling (UI) thread; ValueChangeEvents.All raises every change notification for the new
        /// unit.
        /// </summary>
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            DeviceUnitOfMeasuresReadModel massUnitOfMeasure= await _mediator.Send(new GetDeviceUnitOfMeasuresQuery(), cancellationToken).ConfigureAwait(true);
            MassUnitOfMeasure.SetValue(massUnitOfMeasure.MassUnitOfMeasure, ValueChangeEvents.All);
        }

        /// <summary>
        /// The order matters: the unit from the dto is set first, then the flags, then the results,
        /// and finally the query result replaces the unit.
        /// </summary>
        public async Task Initialize(DynamicEccentricityTestDto dto, CancellationToken cancellationToken)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }
            // A provisional value: the awaited Initialize at the end of this method overwrites it
            // with the unit returned by the mediator query.
            MassUnitOfMeasure.Value = dto.DeviceInfo.MassUnitOfMeasure;

            // Example: IsOimlClosest3WeighingTest true and IsCatchWeigher false give
            // IsOimlOneThirdPackageTest true and IsToleranceCheckweigher true; when the test flag
            // is false, neither property is touched.
            if (dto.IsOimlClosest3WeighingTest)
            {
                IsOimlOneThirdPackageTest.SetValue(true);
                IsToleranceCheckweigher.SetValue(!dto.DeviceInfo.IsCatchWeigher);
            }
            IsCatchweigher.Value = dto.DeviceInfo.IsCatchWeigher;
            // SetResultData dereferences dto.Results without checking it, so it is called only
            // when results exist; otherwise the result properties keep their defaults.
            if (dto.Results != null)
            {
                SetResultData(dto);
            }
            await Initialize(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Only dto itself is checked; dto.Results and dto.Setup must both be non-null or a
        /// NullReferenceException follows.
        /// </summary>
        public void SetResultData(DynamicEccentricityTestDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }
            // The ErrorValue properties receive the DTO's DeviationValue fields, the same pair
            // that CreateCandidate writes back.
            LeftMeanIndication.Value = dto.Results.LeftMeanValue;
            LeftErrorValue.Value = dto.Results.LeftDeviationValue;
            LeftSystematicErrorResult.Value = dto.Results.LeftSystematicErrorResult;
            LeftStandardDeviationResult.Value = dto.Results.LeftStandardDeviationResult;
            LeftSystematicError.Value = dto.Results.LeftSystematicError;
            LeftStandardDeviation.Value = dto.Results.LeftStandardDeviation;

            RightMeanIndication.Value = dto.Results.RightMeanValue;
            RightErrorValue.Value = dto.Results.RightDeviationValue;
            RightSystematicErrorResult.Value = dto.Results.RightSystematicErrorResult;
            RightStandardDeviationResult.Value = dto.Results.RightStandardDeviationResult;
            RightSystematicError.Value = dto.Results.RightSystematicError;
            RightStandardDeviation.Value = dto.Results.RightStandardDeviation;

            // The repeatability MPE values come from the results, while the general MPEs below
            // come from the setup.
            RepeatabilityMeanIndication.Value = dto.Results.DynamicRepeatabilityMeanValue;
            RepeatabilitySystematicErrorResult.Value = dto.Results.RepeatabilitySystematicErrorResult;
            RepeatabilityStandardDeviationResult.Value = dto.Results.RepeatabilityStandardDeviationResult;
            RepeatabilityStandardDeviation.Value = dto.Results.RepeatabilityStandardDeviation;
            RepeatabilityMeanError.Value = dto.Results.RepeatabilityMeanError;
            RepeatabilityStandardDeviationMpe.Value = dto.Results.RepeatabilityMPEStandardDeviation;
            RepeatabilitySystematicErrorMpe.Value = dto.Results.RepeatabilityMPESystematicError;

            // The setup tolerance is used as the systematic error MPE and the standard deviation
            // tolerance as the standard deviation MPE.
            StandardDeviationMpe.Value = dto.Setup.StandardDeviationTolerance;
            SystematicErrorMpe.Value = dto.Setup.Tolerance;

            // The child view model is built once and then refreshed through SetData, so a later
            // call with new results updates it in place; it is passed the MassUnitOfMeasure
            // property itself, not its current value.
            if (dto.Results.EccentricityError != null)
            {
                if (EccentricityError == null)
                {
                    EccentricityError = new DynamicTestObservedErrorResultViewModel(
                        ChangeableString.Create(_translations, t => t.EccentricityErrorTitle),
                        MassUnitOfMeasure);
                }

                // The setup Tolerance is passed as is, so it may be null here, unlike the fallback
                // used for the repeatability error below.
                EccentricityError.SetData(dto.Results.EccentricityError, dto.Setup.Tolerance);
            }


            // Built and refreshed the same way as EccentricityError, but with the repeatability
            // and eccentricity title.
            if (dto.Results.RepeatabilityAndEccentricityError != null)
            {
                if (DynamicTestError == null)
                {
                    DynamicTestError = new DynamicTestObservedErrorResultViewModel(
                        ChangeableString.Create(_translations, t => t.RepeatabilityEccentricityErrorTitle),
                        MassUnitOfMeasure);
                }
                //When no tolerance is set in the Calibration Setup, SetupDto.Tolerance returns as null.
                //In those cases we are using SetupDto.DynamicRepeatabilityTolerance for the Observed Error.

                DynamicTestError.SetData(dto.Results.RepeatabilityAndEccentricityError, dto.Setup.Tolerance ?? dto.Setup.DynamicRepeatabilityTolerance);
            }

            // Set after the child view models so HasTolerance reflects the overall calibration
            // result of this same call.
            DynamicCalibrationResult.Value = dto.Results.DynamicCalibrationResult;
            // HasTolerance is false only when the result equals default(TestResult), the enum's
            // zero value; any other outcome makes it true.
            HasTolerance.Value = DynamicCalibrationResult.Value != default(TestResult);
        }

        /// <summary>
        /// Only the four mean and deviation values go back to the domain, with null replaced by
        /// zero; for example, LeftMeanIndication null and LeftErrorValue 0.5 give LeftMeanValue 0
        /// and LeftDeviationValue 0.5.
        /// </summary>
        public DynamicEccentricityTestResultsCandidate CreateCandidate()
        {
            return new DynamicEccentricityTestResultsCandidate
            {
                LeftMeanValue = LeftMeanIndication.Value ?? 0,
                LeftDeviationValue = LeftErrorValue.Value ?? 0,
                RightMeanValue = RightMeanIndication.Value ?? 0,
                RightDeviationValue = RightErrorValue.Value ?? 0
            };
        }
        
        /// <summary>
        /// Completes synchronously with true and stores nothing; the entered values leave this view
        /// model only through CreateCandidate.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Children are disposed only on explicit disposal and only once, while base.Dispose is
        /// called on every invocation, outside the guard.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    EccentricityError?.Dispose();
                    DynamicTestError?.Dispose();
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
