/*
 * Configures AutoMapper conversions between the electrical component domain aggregate, its flat
 * persistence data model, its read model and the certificate data model that holds it. The domain
 * aggregate groups its fields into nested value objects (Ipc, Rtc, LoadCell, Motor, Terminal,
 * JunctionBox, SystemControlType), while the data and read models keep them as flat properties.
 * Each ForMember lifts one nested value to its flat column, and ReverseMap also registers the
 * opposite direction. Further maps let a certificate stand in for its component and let a
 * component be placed onto a certificate.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.ElectricalComponents;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.ElectricalComponents.Mappings
{
	/// <summary>
	/// AutoMapper finds this profile and runs its constructor to collect every map it declares.
	/// </summary>
	public class ElectricalComponentMappings : Profile
	{
		public ElectricalComponentMappings()
		{
			// Both calls only register maps; no mapping runs here.
			RegisterDomainModels();
			RegisterReadModels();
		}

		private void RegisterReadModels()
		{
			// No ForMember is given, so this map pairs data and read model properties by matching
			// names only, and renaming a property on one side silently leaves that member
			// unmapped.
			CreateMap<ElectricalComponentDataModel, ElectricalComponentReadModel>()				
				.ReverseMap();
		}

		private void RegisterDomainModels()
		{
			// Each flat column name differs from its source path, for example LoadcellSerialNumber
			// comes from LoadCell.SerialNumber, so every column must be listed here. Because
			// MapFrom takes an expression, AutoMapper returns the default value instead of
			// throwing when a nested object such as Motor is null. SystemControlType is stored as
			// its Name string.
			CreateMap<ElectricalComponent, ElectricalComponentDataModel>()
				.ForMember(dest => dest.IpcManufacturer, 
				    	x => x.MapFrom(src => src.Ipc.IpcManufacturer))
				.ForMember(dest => dest.IpcModel, 
				    	x => x.MapFrom(src => src.Ipc.IpcModel))
				.ForMember(dest => dest.IpcAppSoftVersion, 
				    	x => x.MapFrom(src => src.Ipc.IpcAppSoftVersion))
				.ForMember(dest => dest.IpcOperatingSystem, 
				    	x => x.MapFrom(src => src.Ipc.IpcOperatingSystem))
				.ForMember(dest => dest.IpcOperationSystemRevision, 
				    	x => x.MapFrom(src => src.Ipc.IpcOperationSystemRevision))

				.ForMember(dest => dest.RtcFimModule, 
				    	x => x.MapFrom(src => src.Rtc.RtcFimModule))
				.ForMember(dest => dest.RtcModel, 
				    	x => x.MapFrom(src => src.Rtc.RtcModel))
				.ForMember(dest => dest.RtcIoExtension, 
				    	x => x.MapFrom(src => src.Rtc.RtcIoExtension))
				.ForMember(dest => dest.RtcVersion, 
				    	x => x.MapFrom(src => src.Rtc.RtcVersion))
				.ForMember(dest => dest.RtcSerialNumber, 
				    	x => x.MapFrom(src => src.Rtc.RtcSerialNumber))

				.ForMember(dest => dest.LoadcellManufacturer, 
				    	x => x.MapFrom(src => src.LoadCell.LoadCellManufacturer))
				.ForMember(dest => dest.LoadcellModel, 
				    	x => x.MapFrom(src => src.LoadCell.LoadCellModel))
				.ForMember(dest => dest.LoadcellType, 
				    	x => x.MapFrom(src => src.LoadCell.LoadCellType))
				.ForMember(dest => dest.LoadcellSerialNumber, 
				    	x => x.MapFrom(src => src.LoadCell.SerialNumber))
				.ForMember(dest => dest.LoadcellFirmwareVersion, 
				    	x => x.MapFrom(src => src.LoadCell.FirmwareVersion))

				.ForMember(dest => dest.MotorManufacturer, 
				    	x => x.MapFrom(src => src.Motor.MotorManufacturer))
				.ForMember(dest => dest.MotorModel, 
				    	x => x.MapFrom(src => src.Motor.MotorModel))
			    .ForMember(dest => dest.VFDManufacturer, 
				    	x => x.MapFrom(src => src.Motor.VFDManufacturer))
				.ForMember(dest => dest.VFDModel, 
				    	x => x.MapFrom(src => src.Motor.VFDModel))

				.ForMember(dest => dest.TerminalManufacturer, 
				    	x => x.MapFrom(src => src.Terminal.TerminalManufacturer))
				.ForMember(dest => dest.TerminalModel,
				    	x => x.MapFrom(src => src.Terminal.TerminalModel))
				.ForMember(dest => dest.TerminalSerialNo,
				    	x => x.MapFrom(src => src.Terminal.TerminalSerialNo))
				.ForMember(dest => dest.TerminalSoftwareVersion, 
				    	x => x.MapFrom(src => src.Terminal.TerminalSoftwareVersion))
				.ForMember(dest => dest.TerminalAssetNumber, 
				    	x => x.MapFrom(src => src.Terminal.TerminalAssetNumber))

			    .ForMember(dest => dest.SystemControlType,
			        x => x.MapFrom(src => src.SystemControlType.Name))
			    .ForMember(dest => dest.JunctionBoxType,
			        x => x.MapFrom(src => src.JunctionBox.JunctionBoxType))

				.ReverseMap();



		    // Repeats the domain-to-data flattening column for column, so a property added to one
		    // list must also be added to the other, or the read model and the stored row will
		    // differ for that field.
		    CreateMap<ElectricalComponent, ElectricalComponentReadModel>()
		        .ForMember(dest => dest.IpcManufacturer,
		            x => x.MapFrom(src => src.Ipc.IpcManufacturer))
		        .ForMember(dest => dest.IpcModel,
		            x => x.MapFrom(src => src.Ipc.IpcModel))
		        .ForMember(dest => dest.IpcAppSoftVersion,
		            x => x.MapFrom(src => src.Ipc.IpcAppSoftVersion))
		        .ForMember(dest => dest.IpcOperatingSystem,
		            x => x.MapFrom(src => src.Ipc.IpcOperatingSystem))
		        .ForMember(dest => dest.IpcOperationSystemRevision,
		            x => x.MapFrom(src => src.Ipc.IpcOperationSystemRevision))

		        .ForMember(dest => dest.RtcFimModule,
		            x => x.MapFrom(src => src.Rtc.RtcFimModule))
		        .ForMember(dest => dest.RtcModel,
		            x => x.MapFrom(src => src.Rtc.RtcModel))
		        .ForMember(dest => dest.RtcIoExtension,
		            x => x.MapFrom(src => src.Rtc.RtcIoExtension))
		        .ForMember(dest => dest.RtcVersion,
		            x => x.MapFrom(src => src.Rtc.RtcVersion))
		        .ForMember(dest => dest.RtcSerialNumber,
		            x => x.MapFrom(src => src.Rtc.RtcSerialNumber))

		        .ForMember(dest => dest.LoadcellManufacturer,
		            x => x.MapFrom(src => src.LoadCell.LoadCellManufacturer))
		        .ForMember(dest => dest.LoadcellModel,
		            x => x.MapFrom(src => src.LoadCell.LoadCellModel))
		        .ForMember(dest => dest.LoadcellType,
		            x => x.MapFrom(src => src.LoadCell.LoadCellType))
		        .ForMember(dest => dest.LoadcellSerialNumber,
		            x => x.MapFrom(src => src.LoadCell.SerialNumber))
		        .ForMember(dest => dest.LoadcellFirmwareVersion,
		            x => x.MapFrom(src => src.LoadCell.FirmwareVersion))

		        .ForMember(dest => dest.MotorManufacturer,
		            x => x.MapFrom(src => src.Motor.MotorManufacturer))
		        .ForMember(dest => dest.MotorModel,
		            x => x.MapFrom(src => src.Motor.MotorModel))
		        .ForMember(dest => dest.VFDManufacturer,
		            x => x.MapFrom(src => src.Motor.VFDManufacturer))
		        .ForMember(dest => dest.VFDModel,
		            x => x.MapFrom(src => src.Motor.VFDModel))

		        .ForMember(dest => dest.TerminalManufacturer,
		            x => x.MapFrom(src => src.Terminal.TerminalManufacturer))
		        .ForMember(dest => dest.TerminalModel,
		            x => x.MapFrom(src => src.Terminal.TerminalModel))
		        .ForMember(dest => dest.TerminalSerialNo,
		            x => x.MapFrom(src => src.Terminal.TerminalSerialNo))
		        .ForMember(dest => dest.TerminalSoftwareVersion,
		            x => x.MapFrom(src => src.Terminal.TerminalSoftwareVersion))
		        .ForMember(dest => dest.TerminalAssetNumber,
		            x => x.MapFrom(src => src.Terminal.TerminalAssetNumber))

		        .ForMember(dest => dest.SystemControlType,
		            x => x.MapFrom(src => src.SystemControlType.Name))
		        .ForMember(dest => dest.JunctionBoxType,
		            x => x.MapFrom(src => src.JunctionBox.JunctionBoxType))
		        .ReverseMap();



            // ConvertUsing skips member mapping and returns the certificate's own
            // ElectricalComponent instance, so mapping a CertificateDataModel to
            // ElectricalComponentDataModel gives back that nested object.
            CreateMap<CertificateDataModel, ElectricalComponentDataModel>()
                .ConvertUsing(s => s.ElectricalComponent);

            // Turns a plain string into a SystemControlType whose Name is that string; a value "X"
            // becomes a SystemControlType with Name "X". This covers members where the flat models
            // hold the control type as text and the domain side expects the value object.
            CreateMap<string, SystemControlType>()
            .ForMember(src => src.Name, opt => opt.MapFrom(src => src));

            // Only ElectricalComponent is filled, by running the domain-to-data map above on the
            // whole source. Every other certificate member is ignored, so mapping into an existing
            // certificate changes only its component and keeps its other values.
            CreateMap<ElectricalComponent, CertificateDataModel>()
                .ForMember(dest => dest.ElectricalComponent, x => x.MapFrom(src => src))
                .ForAllOtherMembers(x => x.Ignore());
        }
	}
}
