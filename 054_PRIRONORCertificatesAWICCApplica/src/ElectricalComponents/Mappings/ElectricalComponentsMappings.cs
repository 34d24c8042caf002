/*
 * Translates electrical-component data between three shapes with AutoMapper: the command DTOs, the
 * domain candidates and a flat read model. On the write path, each DTO section becomes its own
 * candidate. Terminal, RTC and IPC fields arrive wrapped in Lockable values and are reduced to
 * their Value. On the read path, a single flat ElectricalComponentReadModel row is split into
 * nested DTO sections by prefixed column. Each section is built by a separate map from the same
 * row, and the aggregate map at the end relies on all those section maps being present.
 */
#region using Directives

using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.State;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ReadModels;

using ElectricalComponentState = PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.State.ElectricalComponentsState;
using JunctionBoxDto = PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents.JunctionBoxDto;
using LoadcellDto = PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents.LoadcellDto;
using ElectricalComponentReadModel = PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.ReadModels.ElectricalComponentReadModel;
using ElectricalComponentDto = PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.ElectricalComponentDto;
using MotorDto = PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents.MotorDto;
using ElectricalComponentCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.ElectricalComponents.Candidates.ElectricalComponentCandidate;
using IpcDto = PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents.IpcDto;
using RtcDto = PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents.RtcDto;
using SystemControlDto = PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents.SystemControlDto;
using TerminalDto = PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents.TerminalDto;

#endregion

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Mappings
{
    /// <summary>
    /// The maps are defined in the constructor because an AutoMapper Profile registers its maps
    /// there when the profile is instantiated.
    /// </summary>
    public class ElectricalComponentsMappings : Profile
    {
        /// <summary>
        /// The order of the CreateMap calls does not matter. AutoMapper looks up nested maps by
        /// source and destination type pair when the configuration is built, not when CreateMap
        /// runs.
        /// </summary>
        public ElectricalComponentsMappings()
        {
            // Each nested section is converted through its own type map defined below, so removing
            // one of those maps leaves this member without a conversion. LoadCell is the only
            // member whose source name differs in spelling (Loadcell), so it could not be matched
            // by name alone.
            CreateMap<ElectricalComponentDto, ElectricalComponentCandidate>()
                .ForMember(dest => dest.Rtc, x => x.MapFrom(src => src.Rtc))
                .ForMember(dest => dest.Ipc, x => x.MapFrom(src => src.Ipc))
                .ForMember(dest => dest.Motor, x => x.MapFrom(src => src.Motor))
                .ForMember(dest => dest.JunctionBox, x => x.MapFrom(src => src.JunctionBox))
                .ForMember(dest => dest.LoadCell, x => x.MapFrom(src => src.Loadcell))
                .ForMember(dest => dest.SystemControl, x => x.MapFrom(src => src.SystemControl))
                .ForMember(dest => dest.Terminal, x => x.MapFrom(src => src.Terminal))
                ;

            // Only the inner Value of each Lockable is copied, so anything else the wrapper holds
            // does not reach the candidate. For example, a Model wrapping "T100" becomes the plain
            // string "T100".
            CreateMap<TerminalDto, TerminalCandidate>()
                .ForMember(dest => dest.Model, x => x.MapFrom(src => src.Model.Value))
                .ForMember(dest => dest.AssetNumber, x => x.MapFrom(src => src.AssetNumber.Value))
                .ForMember(dest => dest.SoftwareVersion, x => x.MapFrom(src => src.SoftwareVersion.Value))
                .ForMember(dest => dest.SerialNo, x => x.MapFrom(src => src.SerialNo.Value))
                .ForMember(dest => dest.Manufacturer, x => x.MapFrom(src => src.Manufacturer.Value))
                ;

            // FimModule and IoExtension are booleans here, matching the Lockable<bool> wrappers
            // built on the read path below.
            CreateMap<RtcDto, RtcCandidate>()
                .ForMember(dest => dest.Model, x => x.MapFrom(src => src.Model.Value))
                .ForMember(dest => dest.Version, x => x.MapFrom(src => src.Version.Value))
                .ForMember(dest => dest.FimModule, x => x.MapFrom(src => src.FimModule.Value))
                .ForMember(dest => dest.IoExtension, x => x.MapFrom(src => src.IoExtension.Value))
                .ForMember(dest => dest.SerialNumber, x => x.MapFrom(src => src.SerialNumber.Value))
                ;

            // Unwraps the same way as the terminal map. OperationSystemRevision and
            // OperatingSystem are separate members, and each is mapped explicitly.
            CreateMap<IpcDto, IpcCandidate>()
                .ForMember(dest => dest.Model, x => x.MapFrom(src => src.Model.Value))
                .ForMember(dest => dest.Manufacturer, x => x.MapFrom(src => src.Manufacturer.Value))
                .ForMember(dest => dest.AppSoftVersion, x => x.MapFrom(src => src.AppSoftVersion.Value))
                .ForMember(dest => dest.OperationSystemRevision, x => x.MapFrom(src => src.OperationSystemRevision.Value))
                .ForMember(dest => dest.OperatingSystem, x => x.MapFrom(src => src.OperatingSystem.Value))
                ;
            // Motor fields are copied as they are, with no Lockable unwrapping, so their types
            // must already agree between the DTO and the candidate.
            CreateMap<MotorDto, MotorCandidate>()
                .ForMember(dest => dest.Model, x => x.MapFrom(src => src.Model))
                .ForMember(dest => dest.Manufacturer, x => x.MapFrom(src => src.Manufacturer))
                .ForMember(dest => dest.VFDModel, x => x.MapFrom(src => src.VFDModel))
                .ForMember(dest => dest.VFDManufacturer, x => x.MapFrom(src => src.VFDManufacturer))
                ;

            // Only Model and Manufacturer have explicit rules here. Type, SerialNumber and
            // FirmwareVersion, which the read map fills on the DTO, reach the candidate only if
            // AutoMapper's same-name convention finds matching members.
            CreateMap<LoadcellDto, LoadCellCandidate>()
                .ForMember(dest => dest.Model, x => x.MapFrom(src => src.Model))
                .ForMember(dest => dest.Manufacturer, x => x.MapFrom(src => src.Manufacturer))
                ;

            CreateMap<SystemControlDto, SystemControlCandidate>()
                .ForMember(dest => dest.Type, x => x.MapFrom(src => src.Type))
                ;

            // Like the system-control map, this carries a single Type value straight across.
            CreateMap<JunctionBoxDto, JunctionBoxCandidate>()
               .ForMember(dest => dest.Type, x => x.MapFrom(src => src.Type))

               ;

            // The read model stores each terminal field as its own Terminal-prefixed column. Each
            // value is wrapped in a freshly constructed Lockable from the value alone, so a
            // TerminalSerialNo of "A1" becomes SerialNo = Lockable<string>("A1").
            CreateMap<ElectricalComponentReadModel, TerminalDto>()
                .ForMember(dest => dest.Manufacturer,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.TerminalManufacturer)))
                .ForMember(dest => dest.Model,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.TerminalModel)))
                .ForMember(dest => dest.SerialNo,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.TerminalSerialNo)))
                .ForMember(dest => dest.SoftwareVersion,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.TerminalSoftwareVersion)))
                .ForMember(dest => dest.AssetNumber,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.TerminalAssetNumber)))
                ;

            // Mirrors the RTC write map in reverse. The two flags are wrapped as Lockable<bool>,
            // and the text fields are wrapped as Lockable<string>.
            CreateMap<ElectricalComponentReadModel, RtcDto>()
                .ForMember(dest => dest.Model,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.RtcModel)))
                .ForMember(dest => dest.FimModule,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<bool>(r.RtcFimModule)))
                .ForMember(dest => dest.Version,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.RtcVersion)))
                .ForMember(dest => dest.SerialNumber,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.RtcSerialNumber)))
                .ForMember(dest => dest.IoExtension,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<bool>(r.RtcIoExtension)))
                ;

            // Each Ipc-prefixed column is rewrapped into the Lockable member of the same name,
            // giving the reverse of the IPC write map.
            CreateMap<ElectricalComponentReadModel, IpcDto>()
                .ForMember(dest => dest.Manufacturer,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.IpcManufacturer)))
                .ForMember(dest => dest.Model,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.IpcModel)))
                .ForMember(dest => dest.AppSoftVersion,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.IpcAppSoftVersion)))
                .ForMember(dest => dest.OperatingSystem,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.IpcOperatingSystem)))
                .ForMember(dest => dest.OperationSystemRevision,
                    x => x.MapFrom(r => new Certificates.Shared.Types.Lockable<string>(r.IpcOperationSystemRevision)))
                ;

            // Load-cell values are copied directly without Lockable wrapping. This map fills five
            // members, more than the write-direction map configures explicitly.
            CreateMap<ElectricalComponentReadModel, LoadcellDto>()
                .ForMember(dest => dest.Model, x => x.MapFrom(r => r.LoadcellModel))
                .ForMember(dest => dest.Type, x => x.MapFrom(r => r.LoadcellType))
                .ForMember(dest => dest.Manufacturer, x => x.MapFrom(r => r.LoadcellManufacturer))
                .ForMember(dest => dest.SerialNumber, x => x.MapFrom(r => r.LoadcellSerialNumber))
                .ForMember(dest => dest.FirmwareVersion, x => x.MapFrom(r => r.LoadcellFirmwareVersion))
                ;

            // The motor and VFD values share one section. The VFD columns carry no Motor prefix on
            // the read model but land on the same MotorDto.
            CreateMap<ElectricalComponentReadModel, MotorDto>()
                .ForMember(dest => dest.Manufacturer, x => x.MapFrom(r => r.MotorManufacturer))
                .ForMember(dest => dest.Model, x => x.MapFrom(r => r.MotorModel))
                .ForMember(dest => dest.VFDManufacturer, x => x.MapFrom(r => r.VFDManufacturer))
                .ForMember(dest => dest.VFDModel, x => x.MapFrom(r => r.VFDModel))
               ;

            // The read model's SystemControlType column supplies the DTO's single Type member.
            CreateMap<ElectricalComponentReadModel, SystemControlDto>()
                .ForMember(dest => dest.Type, x => x.MapFrom(r => r.SystemControlType))
               ;

            // The read model's JunctionBoxType column supplies the DTO's single Type member.
            CreateMap<ElectricalComponentReadModel, JunctionBoxDto>()
                .ForMember(dest => dest.Type, x => x.MapFrom(r => r.JunctionBoxType))
               ;

            // MapFrom(s => s) hands the whole read-model row to each section, so AutoMapper picks
            // the map registered above for the pair (ElectricalComponentReadModel, section type).
            // CurrentState is ignored and is not set by this map, so any value it needs must come
            // from elsewhere after mapping.
            CreateMap<ElectricalComponentReadModel, ElectricalComponentDto>()
                .ForMember(dest => dest.Terminal, x => x.MapFrom(s => s))
                .ForMember(dest => dest.Rtc, x => x.MapFrom(s => s))
                .ForMember(dest => dest.Ipc, x => x.MapFrom(s => s))
                .ForMember(dest => dest.Loadcell, x => x.MapFrom(s => s))
                .ForMember(dest => dest.Motor, x => x.MapFrom(s => s))
                .ForMember(dest => dest.SystemControl, x => x.MapFrom(s => s))
                .ForMember(dest => dest.JunctionBox, x => x.MapFrom(s => s))
                .ForMember(dest => dest.CurrentState, x => x.Ignore());
        }
    }
}
