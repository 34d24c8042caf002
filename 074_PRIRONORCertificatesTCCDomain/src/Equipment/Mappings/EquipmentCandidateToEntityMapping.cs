/*
 * Maps each of four equipment candidate types to a validated entity result by delegating to that
 * entity's static Create method. Because it implements all four ITypeMapper interfaces, one
 * instance can serve as the mapper for every equipment kind.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Mappings
{
	public class EquipmentCandidateToEntityMapping : ITypeMapper<ResistorBoxCandidate,
		Result<ResistorBoxEntity, IValidationState>>,
		ITypeMapper<MicrometerCandidate, Result<MicrometerEntity, IValidationState>>,
		ITypeMapper<DigitalMultimeterCandidate, Result<DigitalMultimeterEntity, IValidationState>>,
		ITypeMapper<GeneratorInterfaceTesterCandidate, Result<GeneratorInterfaceTesterEntity, IValidationState>>
	{
		public Result<ResistorBoxEntity, IValidationState> Map(ResistorBoxCandidate source)
		{
			// Any checks on the candidate, and the failure state returned when they fail, come
			// from ResistorBoxEntity.Create; Map itself adds none.
			return ResistorBoxEntity.Create(source);
		}

		public Result<MicrometerEntity, IValidationState> Map(MicrometerCandidate source)
		{
			return MicrometerEntity.Create(source);
		}

		public Result<DigitalMultimeterEntity, IValidationState> Map(DigitalMultimeterCandidate source)
		{
			return DigitalMultimeterEntity.Create(source);
		}

		public Result<GeneratorInterfaceTesterEntity, IValidationState> Map(GeneratorInterfaceTesterCandidate source)
		{
			return GeneratorInterfaceTesterEntity.Create(source);
		}
	}
}
