/*
 * Holds one device's method selection choices as an aggregate root, with most option groups
 * wrapped in a Lockable. Create(deviceDescriptor) builds every group from defaults.
 * Create(candidate, deviceDescriptor) starts from those defaults and then runs each setter through
 * ValidationStateBuilder.Check. Each setter builds its essence from a candidate and then assigns
 * it through a virtual Apply hook. Calibration services and test methods both feed the test plan
 * matrix defaults, so setting either one recomputes those defaults from the current value of the
 * other. WithTestsPerformed re-wraps the groups as locked Lockables holding the same values.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates
{
    /// <summary>
    /// Only TestMethods is stored bare; every other group sits in a Lockable whose flag records
    /// whether it is locked.
    /// </summary>
    public class MethodSelectionEssence : DomainAggregateRoot<Guid>
    {
        #region Fields

        /// <summary>
        ///     All option groups in the form of Lockable Essences
        /// </summary>
        public Lockable<CalibrationServicesEssence> CalibrationServices { get; private set; }

        public Lockable<LegalServicesEssence> LegalServices { get; private set; }
        public Lockable<AdditionalServices> AdditionalServices { get; private set; }
        public Lockable<TolerancesToApplyEssence> TolerancesToApply { get; private set; }
        public TestMethodsEssence TestMethods { get; private set; }
        public Lockable<TestPlanMatrix> TestPlanMatrix { get; private set; }
        /// <summary>
        /// The setter is public, but ApplyLegalServices can force this to false after storing the
        /// requested value.
        /// </summary>
        public bool MID { get; set; }
        /// <summary>
        /// Set only in the constructor, which throws if it is null, so every method can dereference
        /// it.
        /// </summary>
        internal DeviceDescriptor DeviceDescriptor { get; }
        #endregion

        #region Constructor

        /// <summary>
        /// With createDefault false, only the descriptor is set and every group stays null until
        /// the caller assigns it.
        /// </summary>
        private MethodSelectionEssence(DeviceDescriptor deviceDescriptor, bool createDefault = true)
        {
            DeviceDescriptor = deviceDescriptor ?? throw new ArgumentNullException(nameof(deviceDescriptor));
            if (!createDefault) return;
            CalibrationServices = CalibrationServicesEssence.Create().ToDefaultLockable();
            // Legal services go through LockLegalServices, so they start locked whenever the
            // device has no E value.
            LegalServices = LockLegalServices(LegalServicesEssence.Create());
            AdditionalServices = ValueObjects.AdditionalServices.Create().ToDefaultLockable();
            TolerancesToApply = TolerancesToApplyEssence.Create(deviceDescriptor).ToDefaultLockable();
            TestMethods = TestMethodsEssence.Create(deviceDescriptor);
            // The matrix defaults read TestMethods and CalibrationServices, so both must be
            // assigned before this point.
            var matrix = ValueObjects.TestPlanMatrix.Create(deviceDescriptor);
            matrix.SetTestPlanMatrixDefaults(new TestMethodsCandidate
            {
                IndicationCollectMethod = TestMethods.IndicationCollectMethod.Value.Name,
                UseNonAWIControlInstrument = TestMethods.UseNonAWIControlInstrument.Value,
                LaneTestLoad = TestMethods.LaneTestLoad.Value,
                ConveyorTestLoad = TestMethods.ConveyorTestLoad.Value
            }, new CalibrationServicesCandidate
            {
                DynamicCalibration = CalibrationServices.Value.DynamicCalibration.Value,
                StaticCalibration = CalibrationServices.Value.StaticCalibration
            });
            TestPlanMatrix = matrix.ToDefaultLockable();
        }

        /// <summary>
        /// Chains to the private constructor with createDefault false, so the descriptor null check
        /// still runs. It then assigns the given groups as they are, without any validation.
        /// </summary>
        private protected MethodSelectionEssence(Lockable<CalibrationServicesEssence> calibrationServices,
            Lockable<LegalServicesEssence> legalServices,
            Lockable<AdditionalServices> additionalServices,
            Lockable<TolerancesToApplyEssence> tolerancesToApply,
            TestMethodsEssence testMethods,
            Lockable<TestPlanMatrix> testPlanMatrix,
            bool mid,
            DeviceDescriptor deviceDescriptor):this(deviceDescriptor,false)
        {
            CalibrationServices = calibrationServices;
            LegalServices = legalServices;
            AdditionalServices = additionalServices;
            TolerancesToApply = tolerancesToApply;
            TestMethods = testMethods;
            TestPlanMatrix = testPlanMatrix;
            MID = mid;
        }
        #endregion

        /// <summary>
        /// Returns an aggregate whose groups all hold default values.
        /// </summary>
        public static MethodSelectionEssence Create(DeviceDescriptor deviceDescriptor)
        {
            return new MethodSelectionEssence(deviceDescriptor);
        }

        /// <summary>
        ///     Creates and validates the option grouping
        /// </summary>
        /// <param name="candidate"></param>
        /// <returns></returns>
        public static Result<MethodSelectionEssence, IValidationState> Create(MethodSelectionCandidate candidate, DeviceDescriptor deviceDescriptor)

        {
            // The defaulted aggregate is the starting point, so any group a step does not replace
            // keeps its default. Calibration services are set before test methods, so
            // SetTestMethods reads the calibration values from the candidate rather than the
            // defaults.
            var result=ValidationStateBuilder.Pure(new MethodSelectionEssence(deviceDescriptor))
                .Check(x=>x.SetCalibrationServices(candidate.CalibrationServices,candidate.TestMethods))
                .Check(x=>x.SetLegalServices(candidate.LegalServices,candidate.TolerancesToApply,candidate.MID))
                .Check(x=>x.SetAdditionalServices(candidate.AdditionalServices))
                .Check(x=>x.SetTestMethods(candidate.TestMethods))
                .Check(x=>x.SetTestPlanMatrix(candidate.TestPlanMatrix));
            return result;
        }
        /// <summary>
        ///     Set the CalibrationServices value of the object if candidate is valid.
        ///
        /// </summary>
        /// <param name="servicesCandidate"></param>
        /// <returns></returns>
        public Result<Unit, IValidationState> SetCalibrationServices(CalibrationServicesCandidate servicesCandidate,TestMethodsCandidate testMethodsCandidate)
        {
            // Tap runs ApplyTestPlanMatrix only when the result is a success, and the Result it
            // returns is discarded.
            var result = ValidationStateBuilder.Pure(CalibrationServicesEssence.Create(servicesCandidate)).Check(
                services => ApplyCalibrationServices(services)).Tap(() => ApplyTestPlanMatrix(testMethodsCandidate, servicesCandidate));
            // Returns Unit instead of the essence, so callers only learn whether the step
            // succeeded.
            return ValidationStateBuilder.AsUnit(result);
        }
        /// <summary>
        /// Returns Pure() after assigning the group. An override can return a failing state
        /// instead, and the caller's Check then carries that state on.
        /// </summary>
        protected virtual Result<Unit,IValidationState> ApplyCalibrationServices(CalibrationServicesEssence services)
        {
           CalibrationServices = services.ToDefaultLockable();
           return ValidationStateBuilder.Pure();
        }
     
        public Result<Unit,IValidationState> SetLegalServices(LegalServicesCandidate servicesCandidate, TolerancesToApplyCandidate tolerancesCandidate, bool mid)
        {
            // Tolerances are built from the new candidate's LegalVerification and
            // LegalCertification before the legal services themselves are applied.
            var result = ValidationStateBuilder.Pure(LegalServicesEssence.Create(servicesCandidate)).Check(
                    services => SetTolerancesToApply(tolerancesCandidate, services.LegalVerification, services.LegalCertification, mid))
                .Check(services => ApplyLegalServices(services, tolerancesCandidate.NistAcceptance, tolerancesCandidate.NistMaintenance, mid));
            return ValidationStateBuilder.AsUnit(result);
        }
        protected virtual Result<Unit,IValidationState> ApplyLegalServices(LegalServicesEssence services,bool nistAcceptance, bool nistMaintenance,bool mid)
        {
            LegalServices = LockLegalServices(services);
            MID = mid;
            // Any NIST flag or a missing E value overrides the request. For example, mid=true with
            // nistAcceptance=true leaves MID false.
            if (nistAcceptance || nistMaintenance || DeviceDescriptor.HasNoEValue)
                MID = false;
            return ValidationStateBuilder.Pure();
        }

        private Lockable<LegalServicesEssence> LockLegalServices(LegalServicesEssence services)
        {
            // The lock flag equals HasNoEValue, so legal services cannot be unlocked for such
            // devices by this path.
            return new Lockable<LegalServicesEssence>(services, DeviceDescriptor.HasNoEValue);
        }
        /// <summary>
        ///     Set the TestPlanMatrix value of the object if candidate is valid.
        /// </summary>
        /// <param name="candidate"></param>
        /// <returns></returns>
        public Result<TestPlanMatrix, IValidationState> SetTestPlanMatrix(TestPlanMatrixCandidate candidate)
            => ValueObjects.TestPlanMatrix.Create(candidate, DeviceDescriptor).Tap(matrix => TestPlanMatrix = matrix.ToDefaultLockable());

        /// <summary>
        /// Same pattern as the other setters: create the value, then hand it to a virtual Apply
        /// hook that an override may reject.
        /// </summary>
        public Result<Unit, IValidationState> SetAdditionalServices(AdditionalServicesCandidate candidate)
        {
            var result = ValidationStateBuilder.Pure(ValueObjects.AdditionalServices.Create(candidate)).Check(services
                => ApplyAdditionalServices(services));
            return ValidationStateBuilder.AsUnit(result);
        }

        /// <summary>
        /// A new Lockable built with ToDefaultLockable replaces the current one, so any earlier
        /// lock flag on this group is dropped.
        /// </summary>
        protected virtual Result<Unit,IValidationState> ApplyAdditionalServices(AdditionalServices services)
        {
            
            AdditionalServices = services.ToDefaultLockable();
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Set the TolerancesToApply value of the object if candidate is valid.
        /// </summary>
        /// <param name="candidate"></param>
        /// <param name="legalVerification"></param>
        /// <param name="legalCertification"></param>
        /// <param name="mid"></param>
        /// <returns></returns>
        private Result<TolerancesToApplyEssence, IValidationState> SetTolerancesToApply(TolerancesToApplyCandidate candidate, bool legalVerification, bool legalCertification, bool mid)
            =>ValidationStateBuilder.Pure(TolerancesToApplyEssence.Create(candidate, legalVerification, legalCertification, DeviceDescriptor,mid))
                .Check(tolerances => ApplyTolerances(tolerances));

        /// <summary>
        /// Called from SetTolerancesToApply, which runs inside SetLegalServices before the legal
        /// services are stored.
        /// </summary>
        protected virtual Result<Unit,IValidationState> ApplyTolerances(TolerancesToApplyEssence tolerances)
        {
            TolerancesToApply = tolerances.ToDefaultLockable();
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        ///     Used when switching between MID and non MID profiles.
        /// </summary>
        /// <param name="mid"></param>
        /// <returns></returns>
        public Result<Unit, IValidationState> SetMID(bool mid)
        {
            // The value is stored exactly as given; the NIST and E value checks in
            // ApplyLegalServices are not applied here.
            MID = mid;
            // Modifies the current tolerances value through OnMIDChange using the legal flags
            // already stored, and the Lockable wrapper is kept.
            TolerancesToApply.Value.OnMIDChange(mid, LegalServices.Value.LegalVerification,LegalServices.Value.LegalCertification,DeviceDescriptor);
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// The current TestMethods is passed to Create along with the candidate. The matrix
        /// defaults combine this candidate with the stored calibration services.
        /// </summary>
        public Result<Unit, IValidationState> SetTestMethods(TestMethodsCandidate candidate)
            => ValidationStateBuilder.AsUnit(TestMethodsEssence.Create(candidate, DeviceDescriptor, TestMethods).Check(methods => ApplyTestMethods(methods)).Tap(()=>ApplyTestPlanMatrix(candidate,new CalibrationServicesCandidate{DynamicCalibration = CalibrationServices.Value.DynamicCalibration.Value,StaticCalibration = CalibrationServices.Value.StaticCalibration})));

        /// <summary>
        /// Stores the essence directly, because test methods are not wrapped in a Lockable.
        /// </summary>
        protected virtual Result<Unit,IValidationState> ApplyTestMethods(TestMethodsEssence methods)
        {
            TestMethods = methods;
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Calls SetTestPlanMatrixDefaults on the existing matrix value and does not replace the
        /// Lockable, so the matrix's lock flag is kept.
        /// </summary>
        protected virtual Result<Unit, IValidationState> ApplyTestPlanMatrix(TestMethodsCandidate testMethodsCandidate,CalibrationServicesCandidate servicesCandidate)
        {
            TestPlanMatrix.Value.SetTestPlanMatrixDefaults(testMethodsCandidate,servicesCandidate);
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Changes this instance and returns it, which allows chaining; only TestMethods is
        /// replaced.
        /// </summary>
        public MethodSelectionEssence WithCalibrationPerformed()
        {
            TestMethods=TestMethods.WithCalibrationPerformed();
            return this;
        }

        /// <summary>
        /// Changes this instance. It locks the service groups and tolerances, updates the test
        /// methods, then locks the matrix, and returns this.
        /// </summary>
        public MethodSelectionEssence WithTestsPerformed()
        {
            LockGroups();
            LockTolerances();
            MarkTestsPerformed();
            LockTestPlanMatrix();
            return this;
        }

        private void LockGroups()
        {
            // Each group gets a new Lockable with the same value and the flag set to true.
            CalibrationServices = new Lockable<CalibrationServicesEssence>(CalibrationServices.Value, true);
            LegalServices = new Lockable<LegalServicesEssence>(LegalServices.Value, true);
            AdditionalServices = new Lockable<AdditionalServices>(AdditionalServices.Value, true);
        }

        private void LockTolerances()
        {
            // Locked separately from the service groups, but always in the same WithTestsPerformed
            // call.
            TolerancesToApply = new Lockable<TolerancesToApplyEssence>(TolerancesToApply.Value, true);
        }

        private void MarkTestsPerformed()
        {
            // Replaced with the result of WithTestsPerformed because TestMethods has no Lockable
            // to lock.
            TestMethods=TestMethods.WithTestsPerformed();
        }

        private void LockTestPlanMatrix()
        {
            // Locking comes last, after the other groups and the test methods have been updated.
            TestPlanMatrix = new Lockable<TestPlanMatrix>(TestPlanMatrix.Value, true);
        }
    }
   
}
