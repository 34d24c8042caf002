/*
 * Builds a generator interface tester entity from its candidate. Only the identifier, equipment
 * number and supplier are set. The one failure path is an invalid Id reported by
 * EquipmentId.Create.
 */
using System;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Entities
{
	public sealed class GeneratorInterfaceTesterEntity : EquipmentEntity
	{

		public static Result<GeneratorInterfaceTesterEntity, IValidationState> Create(GeneratorInterfaceTesterCandidate candidate)
		{
			// A null candidate is a programming error and throws rather than becoming a validation
			// result.
			if (candidate == null) throw new ArgumentNullException(nameof(candidate));

			return EquipmentId.Create(candidate.Id)
				.Map(eqId =>
				{
					return new GeneratorInterfaceTesterEntity
					{
						Id = eqId,
						EquipmentNumber = candidate.EquipmentNumber, 
						Supplier = candidate.Supplier,
					};
				});
		}
	}
}
