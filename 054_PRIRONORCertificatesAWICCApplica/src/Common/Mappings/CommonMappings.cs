/*
 * Registers AutoMapper maps between domain read models, value objects and entities and the
 * application DTOs, and from DTOs into domain candidate objects. The constructor runs grouped
 * helpers for device defaults, indications and test loads, then adds general maps for test
 * identifiers, ranged numerics, lockable values and tolerances. Several maps depend on each other
 * when a mapping runs. For example, the nullable ranged numeric map delegates to the non-nullable
 * one, and the device settings map uses the conveyor map for its Conveyors collection.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using ConveyorCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates.ConveyorCandidate;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Mappings
{
	public class CommonMappings : Profile
	{
		public CommonMappings()
		{
			RegisterDeviceDefaults();
			RegisterIndications();
			RegisterTestLoad();

			CreateMap<CertificateTestIdDto, CertificateTestIdCandidate>();

			// An empty RangedNumeric maps to null. Otherwise its rounded value is used, not the
			// raw one.
			CreateMap<RangedNumeric, decimal?>()
				.ConstructUsing(s => s.IsEmpty == false 
					? s.RoundedValue 
					: default(decimal?));

			// A missing value gives null. A present one is unwrapped and sent through the map
			// above via the context's mapper, so the emptiness and rounding rules live in one
			// place.
			CreateMap<RangedNumeric?, decimal?>()
				.ConstructUsing((s, c) => s.HasValue 
					? c.Mapper.Map<RangedNumeric, decimal?>(s.GetValueOrDefault()) 
					: default(decimal?));

			// Only Value is configured from the bare number. ReverseMap lets a Lockable<decimal>
			// map back to a decimal through that same Value.
			CreateMap<decimal, Lockable<decimal>>()
				.ForMember(dest => dest.Value, x => x.MapFrom(src => src))
				.ReverseMap();

			CreateMap<int, Lockable<int>>()
				.ForMember(dest => dest.Value, x => x.MapFrom(src => src))
				.ReverseMap();

			CreateMap<int?, Lockable<int>>()
				.ForMember(dest => dest.Value, x => x.MapFrom(src => src))
				.ReverseMap();

			// Locked is the inverse of IsEnabled, so a disabled tolerance becomes a locked value.
			CreateMap<ToleranceDto, Lockable<decimal?>>()
				.ForMember(dest => dest.Value, x => x.MapFrom(src => src.Value))
				.ForMember(dest => dest.Locked, x => x.MapFrom(src => !src.IsEnabled));

			// This inverts the flag back. For example, IsEnabled true gives Locked false, which
			// gives IsEnabled true again, so a round trip keeps it.
			CreateMap<Lockable<decimal?>, ToleranceDto>()
				.ForMember(dest => dest.Value, x => x.MapFrom(src => src.Value))
				.ForMember(dest => dest.IsEnabled, x => x.MapFrom(src => !src.Locked));

			// The Stage travels in the DTO as its Name string.
			CreateMap<CertificateTestId, CertificateTestIdDto>()
				.ForMember(src => src.Stage, opt => opt.MapFrom(dest => dest.Stage.Name))
				.ReverseMap();

			CreateMap<StaticTestId, StaticTestProgressStateDto>()
				.ForMember(src => src.Stage, opt => opt.MapFrom(dest => dest.Stage.Name))
				.ReverseMap();

			// Result is converted with ToEnum, so the DTO carries an enum rather than the domain
			// type.
			CreateMap<DynamicTestObservedError, DynamicTestObservedErrorDto>()
				.ForMember(d => d.Result, o => o.MapFrom(s => s.Result.ToEnum()));
		}

		private void RegisterDeviceDefaults()
		{
			CreateMap<DimensionUomDefaultsReadModel, DeviceDimensionUomSettingsDto>()
				.ReverseMap();

			CreateMap<ConveyorDefaultsReadModel, DeviceConveyorSettingsDto>()
				.ReverseMap();

			CreateMap<RangeDefaultsReadModel, DeviceRangeSettingsDto>()
				.ReverseMap();

			// The nested DimensionUnitOfMeasure and FinestRange members are filled through the
			// dimension and range maps registered just above.
			CreateMap<DeviceSettingsReadModel, DeviceSettingsDto>()
				.ForMember(dest => dest.DimensionUnitOfMeasure, opt => opt.MapFrom(src => src.DimensionUnitOfMeasure))
				.ForMember(dest => dest.FinestRange, c => c.MapFrom(x => x.FinestRange))
				.ReverseMap();

			CreateMap<DeviceConveyorSettingsDto, ConveyorCandidate>();

			// FinestDValue is flattened from the nested FinestRange's DValue. Conveyors are mapped
			// element by element through the DeviceConveyorSettingsDto map above, which targets
			// the DynamicTestLoad ConveyorCandidate alias.
			CreateMap<DeviceSettingsDto, DeviceSettingsCandidate>()
				.ForMember(dest => dest.SpeedUnitOfMeasure, c => c.MapFrom(x => x.SpeedUnitOfMeasure))
				.ForMember(dest => dest.MassUnitOfMeasure, c => c.MapFrom(x => x.MassUnitOfMeasure))
				.ForMember(dest => dest.DimensionUnitOfMeasure, c => c.MapFrom(x => x.DimensionUnitOfMeasure))
				.ForMember(dest => dest.BeltDirection, c => c.MapFrom(x => x.BeltDirection))
				.ForMember(dest => dest.DefaultSpeed, c => c.MapFrom(x => x.DefaultSpeed))
				.ForMember(dest => dest.MaxBeltSpeed, c => c.MapFrom(x => x.MaxBeltSpeed))
				.ForMember(dest => dest.IsBidirectional, c => c.MapFrom(x => x.IsBidirectional))
				.ForMember(dest => dest.MaxCapacity, c => c.MapFrom(x => x.MaxCapacity))
				.ForMember(dest => dest.LaneWidth, c => c.MapFrom(x => x.LaneWidth))
				.ForMember(dest => dest.FinestDValue, c => c.MapFrom(x => x.FinestRange.DValue))
				.ForMember(dest => dest.HasSumScale, c => c.MapFrom(x => x.HasSumScale))
				.ForMember(dest => dest.NumberOfLanes, c => c.MapFrom(x => x.NumberOfLanes))
				.ForMember(dest => dest.ConfiguredSpeedNotInSpeedUnits, c => c.MapFrom(x => x.ConfiguredSpeedNotInSpeedUnits))
				.ForMember(dest => dest.Conveyors, opt => opt.MapFrom(src => src.Conveyors));


			CreateMap<DeviceRangeSettingsDto, RangeCandidate>();
		}

		private void RegisterIndications()
		{
			CreateMap<IndicationId, IndicationIdReadModel>();

			// The DTO is built through its constructor from the inner Id, Value and Position. All
			// other members are ignored, so nothing is overwritten after construction.
			CreateMap<AwiccIndication, IndicationDto>()
				.ConstructUsing(s => new IndicationDto(s.Id.Id, s.Value, s.Position))
				.ForAllOtherMembers(o => o.Ignore());

			CreateMap<AwiccIndication, IndicationConfirmationStateDto>()
				.ConstructUsing(s => new IndicationConfirmationStateDto(s.Confirmed, s.Timestamp));

			// Only Id, Position and Value are copied. Other candidate members are ignored by the
			// map.
			CreateMap<IndicationDto, IndicationCandidate>()
				.ForMember(d => d.Id, o => o.MapFrom(s => s.Id))
				.ForMember(d => d.Position, o => o.MapFrom(s => s.Position))
				.ForMember(d => d.Value, o => o.MapFrom(s => s.Value))
				.ForAllOtherMembers(o => o.Ignore());
		}


		private void RegisterTestLoad()
		{
			// Value is renamed to TestLoad and WeightIds to UsedWeights.
			CreateMap<TestLoadReadModel, TestLoadDto>()
				.ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Value))
				.ForMember(d => d.UsedWeights, o => o.MapFrom(s => s.WeightIds));

			// The nested TestLoad member is filled from the whole DTO, not from a property of the
			// same name.
			CreateMap<TestLoadDto, AwiccTestLoadCandidate>()
				.ForMember(d => d.TestLoad, o => o.MapFrom(s => s));

			CreateMap<LoadCandidate, AwiccTestLoadCandidate>();
		}
	}
}
