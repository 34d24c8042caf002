/*
 * Turns a DigitalMultimeterCandidate into an immutable multimeter entity that carries voltage- and
 * current-accuracy data. Create runs Validate first, then builds the EquipmentId from the
 * candidate's Id, and only then copies every field into a new instance. Each step in the Result
 * chain runs only if the step before it succeeded. A candidate with missing current figures
 * therefore never reaches the identifier step or the construction step.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Entities
{
	public sealed class DigitalMultimeterEntity : EquipmentEntity
	{
		/// <summary>
		/// Private so that instances come only from Create, whose object initializer can still
		/// reach the private setters.
		/// </summary>
		private DigitalMultimeterEntity() { }

		public string ModelType { get; private set; }
		public string DcVoltageAccuracy { get; private set; }
		/// <summary>
		/// The voltage figures are copied as given and are not checked by Validate.
		/// </summary>
		public decimal Range { get; private set; }
		public decimal ReadingPercent { get; private set; }
		public decimal RangePercent { get; private set; }
		public string DcCurrentAccuracy { get; private set; }
		/// <summary>
		/// The six current figures are non-nullable here but nullable on the candidate, so Validate
		/// must have rejected any null before they are copied.
		/// </summary>
		public decimal RangeCurrentAt1A { get; private set; }
		public decimal RangeCurrentAt100mA { get; private set; }
		public decimal ReadingCurrentPercentAt1A { get; private set; }
		public decimal ReadingCurrentPercentAt100mA { get; private set; }
		public decimal RangeCurrentPercentAt1A { get; private set; }
		public decimal RangeCurrentPercentAt100mA { get; private set; }

		public static Result<DigitalMultimeterEntity, IValidationState> Create(DigitalMultimeterCandidate candidate)
		{
			if (candidate == null) throw new ArgumentNullException(nameof(candidate));

			// Validation comes first, so a candidate with several problems reports its missing
			// current fields before any identifier error.
			return Validate(candidate)
				.Bind(_ => EquipmentId.Create(candidate.Id))
				.Map(eqId =>
				{
					return new DigitalMultimeterEntity
					{
						Id = eqId,
						EquipmentNumber = candidate.EquipmentNumber,
						CertificateNumber = candidate.CertificateNumber,
						Supplier = candidate.Supplier,
						DateOfIssue = candidate.DateOfIssue,
						ModelType = candidate.ModelType,
						DcVoltageAccuracy = candidate.DcVoltageAccuracy,
						Range = candidate.Range,
						ReadingPercent = candidate.ReadingPercent,
						RangePercent = candidate.RangePercent,
						DcCurrentAccuracy = candidate.DcCurrentAccuracy,
						RangeCurrentAt1A = candidate.RangeCurrentAt1A!.Value,
						RangeCurrentAt100mA = candidate.RangeCurrentAt100mA!.Value,
						ReadingCurrentPercentAt1A = candidate.ReadingCurrentPercentAt1A!.Value,
						ReadingCurrentPercentAt100mA = candidate.ReadingCurrentPercentAt100mA!.Value,
						RangeCurrentPercentAt1A = candidate.RangeCurrentPercentAt1A!.Value,
						RangeCurrentPercentAt100mA = candidate.RangeCurrentPercentAt100mA!.Value,
					};
				});
		}

		/// <summary>
		/// Gathers the errors from all six null checks into one validation state, so a caller sees
		/// every missing field at once rather than only the first.
		/// </summary>
		private static Result<Unit, IValidationState> Validate(DigitalMultimeterCandidate candidate)
		{
			// Repeats the guard from Create so that the method keeps its own precondition.
			candidate.ThrowIfNull(nameof(candidate));

			// No step short-circuits the chain. If, for example, both 1A fields are null, both
			// errors end up in the returned state.
			return ValidationStateBuilder.Pure()
				.AppendErrors(candidate.RangeCurrentAt1A.AutoRequireArgument().NotNull().Errors)
				.AppendErrors(candidate.RangeCurrentAt100mA.AutoRequireArgument().NotNull().Errors)
				.AppendErrors(candidate.ReadingCurrentPercentAt1A.AutoRequireArgument().NotNull().Errors)
				.AppendErrors(candidate.ReadingCurrentPercentAt100mA.AutoRequireArgument().NotNull().Errors)
				.AppendErrors(candidate.RangeCurrentPercentAt1A.AutoRequireArgument().NotNull().Errors)
				.AppendErrors(candidate.RangeCurrentPercentAt100mA.AutoRequireArgument().NotNull().Errors)
			;
		}
	}
}
