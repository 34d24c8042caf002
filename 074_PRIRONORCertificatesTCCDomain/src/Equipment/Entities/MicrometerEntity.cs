/*
 * Builds a micrometer entity from its candidate. It copies the common equipment fields, the
 * measurement figures and the adapter details. EquipmentId.Create is the only check, so every
 * other value is taken as given, including null strings.
 */
using System;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Entities
{
	public sealed class MicrometerEntity : EquipmentEntity
	{
		/// <summary>
		/// Blocks outside construction, so Create's identifier check cannot be skipped.
		/// </summary>
		private MicrometerEntity() { }

		public string ModelType { get; private set; }
		public decimal SpanOfError { get; private set; }
		public decimal Repeatability { get; private set; }
		public decimal Resolution { get; private set; }
		public string AdapterSerialNumber { get; private set; }
		public string AdapterSupplier { get; private set; }

		public static Result<MicrometerEntity, IValidationState> Create(MicrometerCandidate candidate)
		{
			if (candidate == null) throw new ArgumentNullException(nameof(candidate));

			// Map runs the initializer only when the Id converts. Otherwise the validation state
			// from EquipmentId.Create is returned unchanged.
			return EquipmentId.Create(candidate.Id)
				.Map(eqId =>
				{
					return new MicrometerEntity
					{
						Id = eqId,
						EquipmentNumber = candidate.EquipmentNumber,
						CertificateNumber = candidate.CertificateNumber,
						Supplier = candidate.Supplier,
						DateOfIssue = candidate.DateOfIssue,
						ModelType = candidate.ModelType,
						SpanOfError = candidate.SpanOfError,
						Repeatability = candidate.Repeatability,
						Resolution = candidate.Resolution,
						AdapterSerialNumber = candidate.AdapterSerialNumber,
						AdapterSupplier = candidate.AdapterSupplier,
					};
				});
		}
	}
}
