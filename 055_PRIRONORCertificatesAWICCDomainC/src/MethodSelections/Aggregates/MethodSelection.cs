/*
 * Builds a validated method-selection aggregate from an unvalidated essence, then guards later
 * changes using per-part lock flags. Create validates each part of the essence and chains the
 * validations so that tolerances are checked against the already validated legal services. On
 * success it builds the aggregate and raises a creation event. The Apply overrides run before the
 * base class's modification logic. When a part is locked, a differing value returns errors and an
 * equal value returns success without touching state. When a part is unlocked, the call passes to
 * the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Extensions;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Events;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates
{
    /// <summary>
    /// Validated form of the essence. The constructor is private, so instances come from Create,
    /// which attaches a MethodSelectionCreatedEvent.
    /// </summary>
    public sealed class MethodSelection : MethodSelectionEssence
    {
        #region Constructor

        /// <summary>
        /// Rewraps each validated Lockable into the essence-typed Lockable the base constructor
        /// expects, copying the Locked flag each time. Additional services and test methods are
        /// handed over unchanged.
        /// </summary>
        private MethodSelection(
            Lockable<CalibrationServices> calibrationServices,
            Lockable<LegalServices> legalServices,
            Lockable<AdditionalServices> additionalServices,
            Lockable<TolerancesToApply> tolerancesToApply,
            TestMethods testMethods,
            Lockable<TestPlanMatrix> testPlanMatrix,
            bool mid,
            DeviceDescriptor deviceDescriptor)
            : base(
                new Lockable<CalibrationServicesEssence>(calibrationServices.Value, calibrationServices.Locked),
                new Lockable<LegalServicesEssence>(legalServices.Value, legalServices.Locked),
                additionalServices,
                new Lockable<TolerancesToApplyEssence>(tolerancesToApply.Value, tolerancesToApply.Locked),
                testMethods,
                new Lockable<TestPlanMatrix>(testPlanMatrix.Value, testPlanMatrix.Locked),
                mid,
                deviceDescriptor)
        {
        }

        #endregion Constructor

        #region Factory

        /// <summary>
        /// Returns either the new aggregate or the accumulated validation state. The tolerance
        /// service and device settings are used only for tolerance validation.
        /// </summary>
        public static Result<MethodSelection, IValidationState> Create(
            MethodSelectionEssence essence,
            IAwiccToleranceService awiccToleranceService,
            DeviceSettingsReadModel deviceSettings)
        {
            // A null essence is a programming error, so it throws instead of producing a
            // validation failure.
            if (essence == null)
                throw new ArgumentNullException(nameof(essence));

            // The nesting builds a tuple step by step. Calibration and legal services form a pair,
            // and additional services make it a triple. Tolerances make a 4-tuple, test methods a
            // 5-tuple and the test plan matrix a 6-tuple, whose Item1 to Item6 match the
            // constructor's parameter order. Tolerance validation sits inside Bind because it
            // needs x.Item2.Value, the validated legal services, so it runs only when the first
            // three parts succeeded.
            return
                ValidationStateBuilder.Combine(
                    ValidationStateBuilder.Combine(
                        ValidationStateBuilder.Combine(
                            ValidationStateBuilder.Combine(
                                ValueObjects.CalibrationServices.Create(essence.CalibrationServices.Value)
                                    .Map(value => new Lockable<CalibrationServices>(value, essence.CalibrationServices.Locked)),
                                ValueObjects.LegalServices.Create(essence.LegalServices.Value)
                                    .Map(value => new Lockable<LegalServices>(value, essence.LegalServices.Locked)),
                                ValidationStateBuilder.Flatten
                            ),
                            ValidationStateBuilder.Pure(essence.AdditionalServices),
                            ValidationStateBuilder.Flatten
                        )
                        .Bind(x => ValueObjects.TolerancesToApply.Create(
                                    essence.TolerancesToApply.Value,
                                    x.Item2.Value,
                                    essence.MID,
                                    awiccToleranceService,
                                    deviceSettings)
                                .Map(value => new Lockable<TolerancesToApply>(value, essence.TolerancesToApply.Locked))
                                .Map(tolerances => (x.Item1, x.Item2, x.Item3, tolerances))
                        ),
                        ValueObjects.TestMethods.Create(essence.TestMethods, essence.DeviceDescriptor),
                        ValidationStateBuilder.Flatten
                    ),
                    ValidationStateBuilder.Pure(essence.TestPlanMatrix),
                    ValidationStateBuilder.Flatten
                )
                .Map(x => new MethodSelection(
                            x.Item1,
                            x.Item2,
                            x.Item3,
                            x.Item4,
                            x.Item5,
                            x.Item6,
                            essence.MID,
                            essence.DeviceDescriptor))
                .Tap(ms => ms.AddDomainEvent(new MethodSelectionCreatedEvent()));
        }

        #endregion Factory

        #region Modification Overrides

        /// <summary>
        /// When locked, any difference is reported as two errors, one for DynamicCalibration and
        /// one for StaticCalibration, whichever field actually changed.
        /// </summary>
        protected override Result<Unit, IValidationState> ApplyCalibrationServices(CalibrationServicesEssence services)
        {
            if (CalibrationServices.Locked)
            {
                // Compares the stored essence with the requested one. Only a difference under lock
                // is rejected.
                if (CalibrationServices.Value != services)
                {
                    return
                        ValidationStateBuilder.AppendErrors(
                            ValidationStateBuilder.Zero(),
                            new[]
                            {
                                MethodSelectionErrors.ServicesModificationNotAllowed(
                                    nameof(CalibrationServicesEssence.DynamicCalibration)),
                                MethodSelectionErrors.ServicesModificationNotAllowed(
                                    nameof(CalibrationServicesEssence.StaticCalibration))
                            }
                        );
                }

                // Resubmitting the same locked value counts as success, and the base is not
                // called, so nothing is reapplied.
                return ValidationStateBuilder.Pure();
            }

            // Unlocked, so the base class validates and applies the new services.
            return base.ApplyCalibrationServices(services);
        }


        /// <summary>
        /// The NIST and mid flags reach the base only when legal services are unlocked. Under lock
        /// they play no part in the result.
        /// </summary>
        protected override Result<Unit, IValidationState> ApplyLegalServices(
            LegalServicesEssence services,
            bool nistAcceptance,
            bool nistMaintenance,
            bool mid)
        {
            if (LegalServices.Locked)
            {
                if (LegalServices.Value != services)
                {
                    // Reports both LegalVerification and LegalCertification as not modifiable,
                    // regardless of which one differs.
                    return
                        ValidationStateBuilder.AppendErrors(
                            ValidationStateBuilder.Zero(),
                            new[]
                            {
                                MethodSelectionErrors.ServicesModificationNotAllowed(
                                    nameof(LegalServicesEssence.LegalVerification)),
                                MethodSelectionErrors.ServicesModificationNotAllowed(
                                    nameof(LegalServicesEssence.LegalCertification))
                            }
                        );
                }

                // An equal value under lock succeeds without calling the base.
                return ValidationStateBuilder.Pure();
            }

            return base.ApplyLegalServices(services, nistAcceptance, nistMaintenance, mid);
        }

        /// <summary>
        /// Follows the same lock rule as the other service groups, applied to additional services.
        /// </summary>
        protected override Result<Unit, IValidationState> ApplyAdditionalServices(AdditionalServices services)
        {
            if (AdditionalServices.Locked)
            {
                if (AdditionalServices.Value != services)
                {
                    // Any difference yields two errors, one for PreventiveMaintenance and one for
                    // PerformanceVerification.
                    return
                        ValidationStateBuilder.AppendErrors(
                            ValidationStateBuilder.Zero(),
                            new[]
                            {
                                MethodSelectionErrors.ServicesModificationNotAllowed(
                                    nameof(ValueObjects.AdditionalServices.PreventiveMaintenance)),
                                MethodSelectionErrors.ServicesModificationNotAllowed(
                                    nameof(ValueObjects.AdditionalServices.PerformanceVerification))
                            }
                        );
                }

                return ValidationStateBuilder.Pure();
            }

            // Unlocked, so the base class applies the change.
            return base.ApplyAdditionalServices(services);
        }

        /// <summary>
        /// A locked tolerance selection rejects any differing value.
        /// </summary>
        protected override Result<Unit, IValidationState> ApplyTolerances(TolerancesToApplyEssence tolerances)
        {
            if (TolerancesToApply.Locked)
            {
                if (TolerancesToApply.Value != tolerances)
                {
                    // Emits six errors, one for each tolerance type name, from None to
                    // CustomTolerance, whichever type was requested.
                    return
                        ValidationStateBuilder.AppendErrors(
                            ValidationStateBuilder.Zero(),
                            new[]
                            {
                                MethodSelectionErrors.TolerancesModificationNotAllowed(
                                    nameof(TolerancesToApplyType.None)),
                                MethodSelectionErrors.TolerancesModificationNotAllowed(
                                    nameof(TolerancesToApplyType.OimlInitial)),
                                MethodSelectionErrors.TolerancesModificationNotAllowed(
                                    nameof(TolerancesToApplyType.OimlInService)),
                                MethodSelectionErrors.TolerancesModificationNotAllowed(
                                    nameof(TolerancesToApplyType.NistAcceptance)),
                                MethodSelectionErrors.TolerancesModificationNotAllowed(
                                    nameof(TolerancesToApplyType.NistMaintenance)),
                                MethodSelectionErrors.TolerancesModificationNotAllowed(
                                    nameof(TolerancesToApplyType.CustomTolerance))
                            }
                        );
                }

                // The same locked tolerances count as success and leave state unchanged.
                return ValidationStateBuilder.Pure();
            }

            return base.ApplyTolerances(tolerances);
        }

        /// <summary>
        /// Unlike the other parts, test methods are locked field by field. Only the fields marked
        /// Locked are compared with the request.
        /// </summary>
        protected override Result<Unit, IValidationState> ApplyTestMethods(TestMethodsEssence methods)
        {
            var hasChanges = false;
            var errors = new List<ValidationError>();

            // For example, if this field is locked but only ConveyorTestLoad, which is unlocked,
            // differs, this check passes.
            if (TestMethods.IndicationCollectMethod.Locked && TestMethods.IndicationCollectMethod.Value != methods.IndicationCollectMethod.Value)
            {
                hasChanges = true;
                errors.Add(MethodSelectionErrors.TestMethodsModificationNotAllowed(
                    nameof(TestMethodsEssence.IndicationCollectMethod)));
            }

            // The same per-field rule applies to the control-instrument flag.
            if (TestMethods.UseNonAWIControlInstrument.Locked && TestMethods.UseNonAWIControlInstrument.Value != methods.UseNonAWIControlInstrument.Value)
            {
                hasChanges = true;
                errors.Add(MethodSelectionErrors.TestMethodsModificationNotAllowed(
                    nameof(TestMethodsEssence.UseNonAWIControlInstrument)));
            }

            // The same per-field rule applies to the lane test load.
            if (TestMethods.LaneTestLoad.Locked && TestMethods.LaneTestLoad.Value != methods.LaneTestLoad.Value)
            {
                hasChanges = true;
                errors.Add(MethodSelectionErrors.TestMethodsModificationNotAllowed(
                    nameof(TestMethodsEssence.LaneTestLoad)));
            }

            // The same per-field rule applies to the conveyor test load.
            if (TestMethods.ConveyorTestLoad.Locked && TestMethods.ConveyorTestLoad.Value != methods.ConveyorTestLoad.Value)
            {
                hasChanges = true;
                errors.Add(MethodSelectionErrors.TestMethodsModificationNotAllowed(
                    nameof(TestMethodsEssence.ConveyorTestLoad)));
            }

            // One offending locked field rejects the whole request, including changes to unlocked
            // fields. Each offending field gets its own error.
            if (errors.Any())
                return ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Zero(), errors);

            if (hasChanges)
                return ValidationStateBuilder.Pure();

            // The base receives the full request. Locked fields are equal here, so it only
            // effectively changes unlocked ones.
            return base.ApplyTestMethods(methods);
        }

        /// <summary>
        /// The candidates are forwarded to the base only when the matrix is unlocked.
        /// </summary>
        protected override Result<Unit, IValidationState> ApplyTestPlanMatrix(
            TestMethodsCandidate testMethodsCandidate,
            CalibrationServicesCandidate servicesCandidate)
        {
            // Unlike the other overrides, there is no equality check, so any call on a locked
            // matrix fails, even one that would leave it unchanged.
            if (TestPlanMatrix.Locked)
            {
                // Returns a single error, named with the literal "TestPlanMatrix".
                return
                    ValidationStateBuilder.AppendError(
                        ValidationStateBuilder.Zero(),
                        MethodSelectionErrors.TestPlanMatrixModificationNotAllowed("TestPlanMatrix"));
            }

            // Unlocked, so the base class rebuilds the matrix from the test-method and
            // calibration-service candidates.
            return base.ApplyTestPlanMatrix(testMethodsCandidate, servicesCandidate);
        }

        #endregion Modification Overrides
    }
}
