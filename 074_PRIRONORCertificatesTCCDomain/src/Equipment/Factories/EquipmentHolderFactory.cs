/*
 * Builds EquipmentHolder objects for four kinds of equipment, each wired to the mapper that turns
 * that kind's candidate into a validated entity result. The mappers come in through the
 * constructor and are kept in readonly fields, and each Create method passes one of them to a new
 * holder. The factory keeps no other state, so its Create methods can be called in any order and
 * any number of times.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Factories
{
	public class EquipmentHolderFactory : IEquipmentHolderFactory
	{
		private readonly ITypeMapper<MicrometerCandidate, Result<MicrometerEntity, IValidationState>> _micrometerMapper;
		private readonly ITypeMapper<DigitalMultimeterCandidate, Result<DigitalMultimeterEntity, IValidationState>> _digitalMultimeterMapper;
		private readonly ITypeMapper<ResistorBoxCandidate, Result<ResistorBoxEntity, IValidationState>> _resitorBoxMapper;
		private readonly ITypeMapper<GeneratorInterfaceTesterCandidate, Result<GeneratorInterfaceTesterEntity, IValidationState>> _generatorInterfaceTester;

		/// <summary>
		/// Stores the mappers as given, so every holder built later uses whichever instances were
		/// injected here.
		/// </summary>
		public EquipmentHolderFactory(
			ITypeMapper<MicrometerCandidate, Result<MicrometerEntity, IValidationState>> micrometerMapper,
			ITypeMapper<DigitalMultimeterCandidate, Result<DigitalMultimeterEntity, IValidationState>> digitalMultimeterMapper,
			ITypeMapper<ResistorBoxCandidate, Result<ResistorBoxEntity, IValidationState>> resitorBoxMapper,
			ITypeMapper<GeneratorInterfaceTesterCandidate, Result<GeneratorInterfaceTesterEntity, IValidationState>> generatorInterfaceTester)
		{
			_micrometerMapper = micrometerMapper;
			_digitalMultimeterMapper = digitalMultimeterMapper;
			_resitorBoxMapper = resitorBoxMapper;
			_generatorInterfaceTester = generatorInterfaceTester;
		}
		/// <summary>
		/// Every call returns a new holder, but all holders of one kind made by the same factory
		/// share one mapper instance.
		/// </summary>
		public EquipmentHolder<MicrometerCandidate, MicrometerEntity> CreateMicrometerHolder()
		{
			return new EquipmentHolder<MicrometerCandidate, MicrometerEntity>(_micrometerMapper);
		}

		public EquipmentHolder<DigitalMultimeterCandidate, DigitalMultimeterEntity> CreateDigitalMultimeterHolder()
		{
			return new EquipmentHolder<DigitalMultimeterCandidate, DigitalMultimeterEntity>(_digitalMultimeterMapper);
		}

		public EquipmentHolder<ResistorBoxCandidate, ResistorBoxEntity> CreateResistorBoxHolder()
		{
			return new EquipmentHolder<ResistorBoxCandidate, ResistorBoxEntity>(_resitorBoxMapper);
		}

		public EquipmentHolder<GeneratorInterfaceTesterCandidate, GeneratorInterfaceTesterEntity> CreateGeneratorInterfaceTester()
		{
			return new EquipmentHolder<GeneratorInterfaceTesterCandidate, GeneratorInterfaceTesterEntity>(_generatorInterfaceTester);
		}
	}
}
