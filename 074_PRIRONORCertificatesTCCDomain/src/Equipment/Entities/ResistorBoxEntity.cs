/*
 * Builds a resistor box entity from its candidate. It keeps the certified value, an optional
 * uncertainty and the temperature coefficient. Its properties use init, so they are fixed once the
 * initializer in Create finishes.
 */
using System;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Entities
{
	public sealed class ResistorBoxEntity : EquipmentEntity
	{
		private ResistorBoxEntity() { }

		public decimal CertifiedValue { get; init; }
		/// <summary>
		/// Nullable here as on the candidate, so an absent uncertainty stays absent rather than
		/// becoming zero.
		/// </summary>
		public decimal? Uncertainty { get; init; }
		public decimal TemperatureCoefficient { get; init; }

		public static Result<ResistorBoxEntity, IValidationState> Create(ResistorBoxCandidate candidate)
		{
			if (candidate == null) throw new ArgumentNullException(nameof(candidate));

			return EquipmentId.Create(candidate.Id)
				.Map(eqId =>
				{
					return new ResistorBoxEntity
					{
						Id = eqId,
						EquipmentNumber = candidate.EquipmentNumber,
						CertificateNumber = candidate.CertificateNumber,
						Supplier = candidate.Supplier,
						DateOfIssue = candidate.DateOfIssue!.Value,
						CertifiedValue = candidate.CertifiedValue,
						Uncertainty = candidate.Uncertainty,
						TemperatureCoefficient = candidate.TemperatureCoefficient,
					};
				});
		}
	}
}
