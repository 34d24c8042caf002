/*
 * Builds and holds the indications of one test execution, one indication per test load. Create and
 * RecreateIndications both go through CreateIndications. For each load it reads the conveyor e
 * value and the device settings, creates an indication, computes its MPE and then its results. The
 * validation outcomes of all loads are combined, and if any load failed, the collected indications
 * are dropped and only the failure is returned. Validate and ValidateIndications check a
 * candidate's indications without building anything.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Enities;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects
{
    public class SEOITestExecution : ValueObject
    {
        public IReadOnlyCollection<SEOITestIndication> Indications { get; private set; }

        private SEOITestExecution(IReadOnlyCollection<SEOITestIndication> indications) => this.Indications = indications;

        /// <summary>
        /// Builds the execution only when every indication could be created; a failure from
        /// CreateIndications passes through unchanged.
        /// </summary>
        internal static async Task<Result<SEOITestExecution, IValidationState>> Create(IReadOnlyCollection<SEOITestLoad> testLoads,int conveyorNumber,string awiccTolerance,bool legalCertification,bool legalVerification, IAwiccStaticToleranceService toleranceService, IAWIIndicationService indicationService, IDeviceSettingsService deviceSettingsService) =>
            (await CreateIndications(testLoads, awiccTolerance, conveyorNumber,legalCertification,legalVerification,toleranceService, deviceSettingsService, indicationService).ConfigureAwait(false)).Map(c => new SEOITestExecution(c));

        /// <summary>
        /// Walks the loads in collection order, so each indication's Position comes from its load,
        /// while Id is a fresh Guid. An empty load collection yields a success holding an empty
        /// list.
        /// </summary>
        private static async Task<Result<List<SEOITestIndication>, IValidationState>> CreateIndications(IReadOnlyCollection<SEOITestLoad> testLoads, string awiccTolerance, int conveyorNumber, bool legalCertification, bool legalVerification, IAwiccStaticToleranceService toleranceService, IDeviceSettingsService deviceSettingsService, IAWIIndicationService indicationService)
        {
            var indications = new List<SEOITestIndication>();
            var result = ValidationStateBuilder.Pure<List<SEOITestIndication>>();
            foreach (var testLoad in testLoads)
            {
                // A range without e gives no MPE.
                var eValue = await deviceSettingsService.GetConveyorEValueForWeight(conveyorNumber, testLoad.Value.RoundedValue).ConfigureAwait(false);
                // Device settings are fetched again for every load; only AutomaticWeighingClass is
                // used, for the MPE.
                var devicesettings = await deviceSettingsService.GetDeviceSettings().ConfigureAwait(false);
                // Both Tap steps run only when SEOITestIndication.Create succeeded, so a failed
                // indication is never added to the list. MPE is calculated before results within
                // the same chain.
                var indicationResult = SEOITestIndication.Create(new SEOITestIndicationCandidate
                {
                    Id = Guid.NewGuid(),
                    Position = testLoad.Position,
                    Value = testLoad.Value
                }, conveyorNumber, indicationService)
                .Tap(c => c.CalculateMPE(toleranceService, testLoad.Value.RoundedValue, eValue, awiccTolerance, devicesettings.AutomaticWeighingClass, legalCertification, legalVerification))
                .Tap(c =>
                {
                    c.CalculateResults(testLoad.Value);
                    indications.Add(c);
                });


                // Keeps accumulating each load's outcome, so one failing load does not stop the
                // remaining loads from being processed and validated.
                result = result.Combine(indicationResult, ValidationStateBuilder.Fst);
            }

            // On failure the partly filled list is discarded and the combined validation state is
            // returned instead.
            return result.IsFailure ? result : indications;
        }

        /// <summary>
        /// Indications are replaced only on success; if any load fails, the existing indications
        /// stay as they were.
        /// </summary>
        internal Task<Result<Unit, IValidationState>> RecreateIndications(IReadOnlyCollection<SEOITestLoad> testLoads, string awiccTolerance, int conveyorNumber, bool legalCertification, bool legalVerification, IAwiccStaticToleranceService toleranceService, IDeviceSettingsService deviceSettingsService, IAWIIndicationService indicationService) =>
            CreateIndications(testLoads, awiccTolerance, conveyorNumber,legalCertification,legalVerification,toleranceService, deviceSettingsService, indicationService).Tap(indications => this.Indications = indications).AsUnit();

        internal static Result<Unit, IValidationState> Validate(SEOITestExecutionCandidate candidate, int conveyorNumber, IAWIIndicationService indicationService) =>
            ValidationStateBuilder.Pure()
            .Combine(ValidateIndications(candidate, conveyorNumber, indicationService), ValidationStateBuilder.Ignore)
            .AsUnit();

        /// <summary>
        /// Validates each candidate indication and folds the outcomes together. A null candidate or
        /// a null indication collection counts as valid and yields an empty list.
        /// </summary>
        public static Result<LinkedList<Unit>, IValidationState> ValidateIndications(SEOITestExecutionCandidate executionCandidate, int conveyorNumber, IAWIIndicationService indicationService) =>
            executionCandidate is not null && executionCandidate.Indications is not null ?
                    ValidationStateBuilder.Fold(executionCandidate.Indications.Select(x => SEOITestIndication.Validate(x, conveyorNumber, indicationService)), LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<Unit>>())
                    : ValidationStateBuilder.Pure<LinkedList<Unit>>();

        /// <summary>
        /// Two executions compare equal through their Indications collection alone.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents() => new object[] { this.Indications };
    }
}
