/*
 * Holds two collections of dynamic eccentricity indications, left and right, each built by
 * CreateIndications from one setup candidate. The candidate fixes how many indications there are
 * and the reference weight each starts from. Each indication computes its results against the
 * candidate's tolerance as it is created. Validate checks candidate indications for both sides
 * without building anything. The Recreate methods rebuild one or both sides in place. Equality is
 * taken from the two collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ValueObjects {
	public class DynamicEccentricityTestExecution : ValueObject {
		public IReadOnlyCollection<DynamicEccentricityTestIndication> LeftIndications { get; private set; }

		public IReadOnlyCollection<DynamicEccentricityTestIndication> RightIndications { get; private set; }

		private DynamicEccentricityTestExecution() {
		}

		private DynamicEccentricityTestExecution(
			IReadOnlyCollection<DynamicEccentricityTestIndication> leftIndications,
			IReadOnlyCollection<DynamicEccentricityTestIndication> rightIndications) {
			LeftIndications = leftIndications;
			RightIndications = rightIndications;
		}

		/// <summary>
		/// Left is built first; Bind skips building the right side if the left fails. Both sides
		/// come from the same candidate, so they match in count and values and differ only in their
		/// new Ids.
		/// </summary>
		internal static Result<DynamicEccentricityTestExecution, IValidationState> Create(DynamicEccentricityTestSetupCandidate candidate, int conveyorNumber, IAWIIndicationService indicationService) => CreateIndications(candidate, conveyorNumber, indicationService)
			.Bind(left => CreateIndications(candidate, conveyorNumber, indicationService)
				.Map(right => new DynamicEccentricityTestExecution(left, right)));

		/// <summary>
		/// Blocks on the device max-capacity lookup, then validates every left and every right
		/// candidate indication through DynamicEccentricityTestIndication.Validate and combines
		/// both aggregates into one unit result, discarding the values.
		/// </summary>
		internal static Result<Unit, IValidationState> Validate(DynamicEccentricityTestExecutionCandidate dynamicEccentricityTestExecutionCandidate, int conveyorNumber, decimal referenceWeight, bool isUSBSource, IDeviceSettingsService deviceSettingsService, IAWIIndicationService indicationService)
			=>ValidationStateBuilder.Pure(deviceSettingsService.GetDeviceMaxCapacity(default).GetAwaiter().GetResult())
				.Bind(maxCap => ValidationStateBuilder.Combine(
					ValidationStateBuilder.Combine(ValidationStateBuilder.Pure(), ValidationStateBuilder.Aggregate(dynamicEccentricityTestExecutionCandidate.LeftIndications
						.Select(x => DynamicEccentricityTestIndication.Validate(x, referenceWeight, conveyorNumber, isUSBSource, indicationService))), ValidationStateBuilder.Ignore),
					ValidationStateBuilder.Aggregate(dynamicEccentricityTestExecutionCandidate.RightIndications
						.Select(x => DynamicEccentricityTestIndication.Validate(x, referenceWeight, conveyorNumber, isUSBSource, indicationService))), ValidationStateBuilder.Ignore));

		/// <summary>
		/// LeftIndications is replaced as soon as its build succeeds, so a failure building the
		/// right side leaves the new left set next to the old right set.
		/// </summary>
		internal Result<Unit, IValidationState> RecreateIndications(DynamicEccentricityTestSetupCandidate candidate, int conveyorNumber, IAWIIndicationService indicationService) => ValidationStateBuilder.AsUnit(
			ValidationStateBuilder.Pure()
				.Bind(_ => CreateIndications(candidate, conveyorNumber, indicationService))
				.Tap(leftindications => LeftIndications = leftindications)
				.Bind(_ => CreateIndications(candidate, conveyorNumber, indicationService))
				.Tap(rightIndications => RightIndications = rightIndications));

		/// <summary>
		/// Only the left side is rebuilt; on failure Tap does not run and LeftIndications keeps its
		/// previous collection.
		/// </summary>
		internal Result<Unit, IValidationState> RecreateLeftIndications(DynamicEccentricityTestSetupCandidate candidate, int conveyorNumber, IAWIIndicationService indicationService) => ValidationStateBuilder.AsUnit(
			ValidationStateBuilder.Pure()
				.Bind(_ => CreateIndications(candidate, conveyorNumber, indicationService))
				.Tap(leftindications => LeftIndications = leftindications));

		internal Result<Unit, IValidationState> RecreateRightIndications(DynamicEccentricityTestSetupCandidate candidate, int conveyorNumber, IAWIIndicationService indicationService) => ValidationStateBuilder.AsUnit(
			ValidationStateBuilder.Pure()
				.Bind(_ => CreateIndications(candidate, conveyorNumber, indicationService))
				.Tap(rightIndications => RightIndications = rightIndications));

		/// <summary>
		/// Builds the indications one by one, adding each successful one to a local list. It
		/// returns the failure if any indication failed.
		/// </summary>
		private static Result<List<DynamicEccentricityTestIndication>, IValidationState> CreateIndications(DynamicEccentricityTestSetupCandidate candidate, int conveyorNumber, IAWIIndicationService indicationService) {
			List<DynamicEccentricityTestIndication> indications = new();
			Result<List<DynamicEccentricityTestIndication>, IValidationState> result = ValidationStateBuilder.Pure<List<DynamicEccentricityTestIndication>>();
			// Checkweighers are judged against the net reference weight; every other weighing type
			// uses the gross weight.
			var referenceWeight = candidate.AutomaticWeighingType == AutomaticWeighingType.Checkweigher.Name ? candidate.ReferenceNetWeight : candidate.ReferenceGrossWeight;
			// Positions run from 1 to NumberOfRepeatingWeighings, for example 1, 2, 3 for three
			// weighings; zero or less yields an empty list with a success result.
			for(var i = 1; i < (candidate.NumberOfRepeatingWeighings + 1); i++) {
				var indicationResult = DynamicEccentricityTestIndication.Create(new DynamicEccentricityTestIndicationCandidate {
					Id = Guid.NewGuid(),
					Position = i,
					Value = referenceWeight
				}, conveyorNumber, indicationService)
					.Tap(c => {
						// Results are computed before the indication is stored, so every listed
						// indication already carries them.
						c.CalculateResults(candidate.Tolerance, referenceWeight, candidate.AutomaticWeighingType);
						indications.Add(c);
					});
				// Fst keeps the running result's own value, so the list is carried in indications,
				// and this call only folds in each step's success or failure.
				result = ValidationStateBuilder.Combine(result, indicationResult, ValidationStateBuilder.Fst);
			}

			// On success the filled local list becomes the success value.
			return result.IsFailure ? result : indications;
		}

		protected override IEnumerable<object> GetEqualityComponents() {
			yield return LeftIndications;
			yield return RightIndications;
		}
	}
}
