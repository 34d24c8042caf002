/*
 * Works out which test load calibration actions are allowed, using a TestLoadCalibrationStateDto.
 * The constructors set the starting flags: a completed test disables everything, while an open one
 * enables setup, execution, sending to AWI and abandoning. The overload that takes validation
 * errors also turns execution off when any error concerns a test load property. EvaluateState then
 * recomputes the flags from the indications on CurrentValue, the audit service and whether the
 * test was sent to AWI, with CanAbandon only narrowing and CanRestart only widening across calls.
 * Equality and hashing look only at the six flags.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Audit.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using System.Linq;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.State
{
    public sealed class TestLoadCalibrationState :  AbstractState<TestLoadCalibrationStateDto>, IEquatable<TestLoadCalibrationState>
    {
        /// <summary>
        /// Consulted on each EvaluateState of an open test, where an existing audit record for the
        /// article blocks abandoning.
        /// </summary>
        private readonly ITestLoadCalibrationAuditService _auditService;

        public bool SetupEnabled { get; private set; }

        public bool ExecutionEnabled { get; private set; }
        
        public bool LoadTestResultsEnabled { get; private set; }

        public bool SendTestToAWIEnabled { get; private set; }

        public bool CanAbandon { get ; private set ; }

        public bool CanRestart { get; private set; }

        public TestLoadCalibrationState(TestLoadCalibrationStateDto dto, ITestLoadCalibrationAuditService testLoadCalibrationAuditService) : base(dto)
        {
            _auditService = testLoadCalibrationAuditService ?? throw new ArgumentNullException(nameof(testLoadCalibrationAuditService));

            if (dto == null) { throw new ArgumentNullException(nameof(dto)); }

            if(dto.Completed)
            {
                SetupEnabled = false;
                ExecutionEnabled = false;
                SendTestToAWIEnabled = false;
                LoadTestResultsEnabled = false;
                CanAbandon = false;
                CanRestart = false;
            }
            else
            {
                SetupEnabled = true;
                ExecutionEnabled = true;
                SendTestToAWIEnabled = true;
                LoadTestResultsEnabled = false;
                CanAbandon = true;
                CanRestart = false;
            }
        }
        /// <summary>
        /// The main constructor runs first, so this overload can only lower ExecutionEnabled from
        /// true to false, and a null error collection leaves the flags as that constructor set
        /// them.
        /// </summary>
        public TestLoadCalibrationState(TestLoadCalibrationStateDto dto, ITestLoadCalibrationAuditService testLoadCalibrationAuditService, ValidationErrorCollection errors) : this(dto, testLoadCalibrationAuditService)
        {
            //  filter any test load errors to determine if Execution type actions should be allowed
            if (errors != null)
            {
                if (errors.Any(x =>TestLoadErrorsFilter(x)))
                {
                    ExecutionEnabled = false;
                }
            }
        }


        /// <summary>
        /// ExecutionEnabled is never recomputed here, so it keeps the value chosen at construction,
        /// including one lowered by test load errors.
        /// </summary>
        public override Task EvaluateState(CancellationToken cancellationToken)
        {
            // A completed test keeps the all-false flags from construction, and nothing is
            // recomputed before handing off to the base.
            if(CurrentValue.Completed)
            {
                return base.EvaluateState(cancellationToken);
            }

            //  For boolean properties we need to compute the new state from the input properties...
            SetupEnabled = !CurrentValue.Indications.Any(d => d.State.ConfirmationState.Confirmed);
                           

            // CanAbandon is ANDed with its previous value, so once a confirmed indication or an
            // audit record has turned it off, later evaluations never turn it back on, even if
            // those conditions clear.
            CanAbandon = 
                CanAbandon &&
                CurrentValue.Indications.All(d => !d.State.ConfirmationState.Confirmed) &&
                !_auditService.AuditRecordExists(CurrentValue.ArticleId);

            // Likewise, CanRestart stays true from then on once any indication is confirmed or,
            // for automatic collection, the test is sent to AWI.
            CanRestart = CanRestart || CurrentValue.Indications.Any(d => d.State.ConfirmationState.Confirmed);


            //  For non-boolean properties we can just transpose the values...
            if (!CurrentValue.IsManualEntry)
            {
                // Example for automatic collection with no confirmed indications and TestSentToAWI
                // true: SetupEnabled becomes false, LoadTestResultsEnabled true,
                // SendTestToAWIEnabled false, CanAbandon false and CanRestart true. For manual
                // entry this block is skipped, so LoadTestResultsEnabled and SendTestToAWIEnabled
                // keep their constructor values.
                SetupEnabled = SetupEnabled && !CurrentValue.TestSentToAWI;
                LoadTestResultsEnabled = CurrentValue.TestSentToAWI;
                SendTestToAWIEnabled = !CurrentValue.TestSentToAWI && !CurrentValue.Indications.Any(d => d.State.ConfirmationState.Confirmed);
                CanAbandon = CanAbandon && !CurrentValue.TestSentToAWI;
                CanRestart = CanRestart || CurrentValue.TestSentToAWI;
            }


            return base.EvaluateState(cancellationToken);
        }

        /// <summary>
        /// Each get returns a predicate that matches errors whose PropertyName is TestLoad or
        /// ReferenceWeightsTestLoad. A null error gives false, because the null-conditional read
        /// yields null, which equals neither name.
        /// </summary>
        public static Func<ValidationError,bool> TestLoadErrorsFilter
        {
            get => err => 
                err?.PropertyName == nameof(TestLoadCalibrationStateDto.TestLoad)   ||
                err?.PropertyName == nameof(TestLoadCalibrationStateDto.ReferenceWeightsTestLoad);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as TestLoadCalibrationState);
        }

        /// <summary>
        /// Only the six action flags are compared, so two states built from different dtos or audit
        /// services are equal whenever they allow the same actions.
        /// </summary>
        public bool Equals(TestLoadCalibrationState? other)
        {
            return
               other != null &&
               this.SetupEnabled == other.SetupEnabled &&
               this.ExecutionEnabled == other.ExecutionEnabled &&
               this.LoadTestResultsEnabled == other.LoadTestResultsEnabled &&
               this.SendTestToAWIEnabled == other.SendTestToAWIEnabled &&
               this.CanAbandon == other.CanAbandon &&
               this.CanRestart == other.CanRestart;
        }

        public override int GetHashCode()
        {
            // The hash combines the same six flags that Equals compares, so equal states always
            // get equal hash codes.
            int hashCode = 1640149016;
            hashCode = hashCode * -1521134295 + this.SetupEnabled.GetHashCode();
            hashCode = hashCode * -1521134295 + this.ExecutionEnabled.GetHashCode();
            hashCode = hashCode * -1521134295 + this.LoadTestResultsEnabled.GetHashCode();
            hashCode = hashCode * -1521134295 + this.SendTestToAWIEnabled.GetHashCode();
            hashCode = hashCode * -1521134295 + this.CanAbandon.GetHashCode();
            hashCode = hashCode * -1521134295 + this.CanRestart.GetHashCode();
            return hashCode;
        }
    }
}
