/*
 * Turns an ElectricalComponentsDto into the domain ElectricalComponentsModel, either by building a
 * new model or by writing into an existing one. Both public Map overloads work through five
 * private helpers, one per component, and each helper takes an optional model and the matching
 * DTO. Given no model, a helper builds a new component from the DTO; given a model, it overwrites
 * every field in place and returns that same instance. Each helper rejects a null DTO, so a DTO
 * missing any component makes the whole mapping throw ArgumentNullException.
 */
using System;
using PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping.Impl
{
    public class ElectricalComponentsMapper : ITypeMapper<ElectricalComponentsDto, ElectricalComponentsModel>
    {
        /// <summary>
        /// Builds a brand new model and never reuses existing domain objects.
        /// </summary>
        public ElectricalComponentsModel Map(ElectricalComponentsDto source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Passing null as the model makes each helper build a fresh component. The five
            // results reach the model's constructor in the order Ipc, Loadcell, Motor, Rtc,
            // Terminal, which differs from the DTO's property order.
            return new ElectricalComponentsModel(MapIpc(null, source.Ipc), MapLoadcell(null, source.Loadcell),
                                                 MapMotor(null, source.Motor), MapRtc(null, source.Rtc),
                                                 MapTerminal(null, source.Terminal));
        }

        /// <summary>
        /// The DTO is checked before the model, so a null DTO throws even when an existing model is
        /// supplied.
        /// </summary>
        private static IpcElectricalComponents MapIpc(IpcElectricalComponents model, IpcElectricalComponentsDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // The build branch uses named arguments, so each DTO value lands in its matching
            // constructor parameter whatever the parameter order.
            if (model == null)
            {
                return new IpcElectricalComponents(manufacturer: dto.Manufacturer, model: dto.Model,
                                                   serialNumber: dto.SerialNumber,
                                                   operatingSystem: dto.OperatingSystem, osRevision: dto.OsRevision,
                                                   appSoftwareVersion: dto.AppSoftwareVersion);
            }

            // In-place branch: every field is overwritten, null strings from the DTO included, and
            // the same instance is returned. Map(source, initial) depends on this.
            model.Manufacturer       = dto.Manufacturer;
            model.Model              = dto.Model;
            model.SerialNumber       = dto.SerialNumber;
            model.OperatingSystem    = dto.OperatingSystem;
            model.OsRevision         = dto.OsRevision;
            model.AppSoftwareVersion = dto.AppSoftwareVersion;
            return model;
        }

        /// <summary>
        /// Same pattern as MapIpc for the load cell's three fields.
        /// </summary>
        private static LoadcellElectricalComponents MapLoadcell(LoadcellElectricalComponents              model,
                                                                LoadcellElectricalComponentsDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            if (model == null)
            {
                return new LoadcellElectricalComponents(manufacturer: dto.Manufacturer, model: dto.Model,
                                                        type: dto.Type);
            }

            model.Manufacturer = dto.Manufacturer;
            model.Model        = dto.Model;
            model.Type         = dto.Type;
            return model;
        }

        /// <summary>
        /// Same pattern as MapIpc. The DTO's SerialNumber is stored in the domain's SerialNo, in
        /// both the build and the in-place branch.
        /// </summary>
        private static MotorElectricalComponents MapMotor(MotorElectricalComponents      model,
                                                          MotorElectricalComponentsDto  dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            if (model == null)
            {
                return new MotorElectricalComponents(manufacturer: dto.Manufacturer, model: dto.Model,
                                                     serialNo: dto.SerialNumber);
            }

            model.Manufacturer = dto.Manufacturer;
            model.Model        = dto.Model;
            model.SerialNo     = dto.SerialNumber;
            return model;
        }

        /// <summary>
        /// Same pattern as MapIpc. It also copies the two boolean flags, and SerialNumber again
        /// goes into SerialNo.
        /// </summary>
        private static RtcElectricalComponents MapRtc(RtcElectricalComponents model, RtcElectricalComponentsDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            if (model == null)
            {
                return new RtcElectricalComponents(manufacturer: dto.Manufacturer,
                                                   version: dto.Version, serialNo: dto.SerialNumber,
                                                   ioExtension: dto.IoExtension, fimModule: dto.FimModule);
            }

            model.Manufacturer = dto.Manufacturer;
            model.Version      = dto.Version;
            model.SerialNo     = dto.SerialNumber;
            model.IoExtension  = dto.IoExtension;
            model.FimModule    = dto.FimModule;
            return model;
        }

        /// <summary>
        /// Same pattern as MapIpc for the terminal. Here the domain property keeps the name
        /// SerialNumber.
        /// </summary>
        private static TerminalElectricalComponents MapTerminal(TerminalElectricalComponents model,
                                                                TerminalElectricalComponentsDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            if (model == null)
            {
                return new TerminalElectricalComponents(manufacturer: dto.Manufacturer,
                                                      version: dto.Version, serialNumber: dto.SerialNumber);
            }

            model.Manufacturer = dto.Manufacturer;
            model.Version      = dto.Version;
            model.SerialNumber = dto.SerialNumber;
            return model;
        }

        /// <summary>
        /// Updates an existing model in place, or builds a new one by delegating to Map(source)
        /// when initial is null. Example: Map(dto, null) gives the same result as Map(dto), while
        /// Map(dto, existing) returns existing with all five parts rewritten.
        /// </summary>
        public ElectricalComponentsModel Map(ElectricalComponentsDto source, ElectricalComponentsModel initial)
        {
            // Source is checked first, so a null source throws even when initial is also null.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (initial == null)
            {
                return Map(source);
            }

            // The helpers' return values are ignored here because, given a non-null model, they
            // change that model directly. The updated initial is returned as the result.
            MapIpc(initial.Ipc, source.Ipc);
            MapLoadcell(initial.Loadcell, source.Loadcell);
            MapMotor(initial.Motor, source.Motor);
            MapRtc(initial.Rtc, source.Rtc);
            MapTerminal(initial.Terminal, source.Terminal);
            return initial;
        }
    }
}
