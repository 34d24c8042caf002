/*
 * Registers one-way AutoMapper maps from the LARS direct-connect contract types to the AWICC DTOs
 * for a device's electrical configuration and its test-load configuration. Members with matching
 * names on both sides are copied by AutoMapper's convention, and the ForMember calls pair members
 * whose names differ. Nested members are converted with the maps registered here. The electrical
 * options map relies on the PC, controller and motor maps, and the electrical configuration map
 * relies on the options map in turn. No ReverseMap is declared, so DTOs cannot be mapped back to
 * contracts through this profile.
 */
using AutoMapper;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Mappings.AWICC;

public sealed class DeviceConfigurationProfile : Profile
{
	public DeviceConfigurationProfile()
	{
		CreateMap<LARS.Contracts.DataContracts.DirectConnect.IndustrialPCConfiguration, Dto.AWICC.IndustrialPCConfiguration>();

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.RealTimeControllerConfiguration, Dto.AWICC.RealTimeControllerConfiguration>()
			.ForMember(d => d.VersionRevision, o =>
			{
				o.MapFrom(s => s.Version_Revision);
			});

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.MotorConfiguration, Dto.AWICC.MotorConfiguration>();

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.LoadCell, Dto.AWICC.LoadCell>();

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.JunctionBox, Dto.AWICC.JunctionBox>();

		// The destination names drop the Configuration suffix (IndustrialPc, RealTimeController,
		// Motor), so each one is pointed at its source member. The values themselves are converted
		// by the maps declared above.
		CreateMap<LARS.Contracts.DataContracts.DirectConnect.ElectricalConfigurationOptions, Dto.AWICC.ConfigurationOptions>()
			.ForMember(d => d.IndustrialPc, o =>
			{
				o.MapFrom(s => s.IndustrialPCConfiguration);
			})
			.ForMember(d => d.RealTimeController, o =>
			{
				o.MapFrom(s => s.RealTimeControllerConfiguration);
			})
			.ForMember(d => d.Motor, o =>
			{
				o.MapFrom(s => s.MotorConfiguration);
			});

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.AWIDeviceConfigElectrical, Dto.AWICC.DeviceElectricalConfigurationDto>()
			.ForMember(d => d.Configuration, o =>
			{
				o.MapFrom(s => s.ElectricalConfigurationOptions);
			});

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.Dimensions, Dto.AWICC.Dimensions>().ForMember(d => d.DimensionsUom,
			o =>
			{
				o.MapFrom(s => s.DimensionsUOM);
			});

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.Mass, Dto.AWICC.Mass>().ForMember(d => d.MassUom, o =>
		{
			o.MapFrom(s => s.MassUOM);
		});
		CreateMap<LARS.Contracts.DataContracts.DirectConnect.TargetConveyor, Dto.AWICC.TargetConveyor>();

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.TargetSpeed, Dto.AWICC.TargetSpeed>().ForMember(d => d.SpeedUom, o =>
		{
			o.MapFrom(s => s.SpeedUOM);
		});

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.TargetThroughput, Dto.AWICC.TargetThroughput>();

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.ArticlePhoto, Dto.AWICC.ArticlePhoto>();

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.TestLoad, Dto.AWICC.TestLoad>();

		CreateMap<LARS.Contracts.DataContracts.DirectConnect.AWIDeviceConfigTestLoads, Dto.AWICC.DeviceTestLoadsConfigurationDto>();
	}
}
