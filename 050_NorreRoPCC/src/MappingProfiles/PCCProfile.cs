/*
 * Defines the AutoMapper maps that move certificate data between stored customer and device
 * records, specification data objects and the screen view models. The customer and device maps
 * prefer a proposed change or a proposed serial number over the stored value when one is present.
 * Most data/VM pairs map both ways through ReverseMap. System-part and measurement-part
 * collections are ignored in both directions, so these maps neither read nor write them. Several
 * VM members are resolved by finding the stored value in an option list already held by the
 * destination object, so that list has to be filled before mapping, because a null list makes
 * FirstOrDefault throw.
 */
using AutoMapper;
using NorreRo.Core.Common;
using NorreRo.PCC.LookupFiles;
using NorreRo.PCC.ViewModels;
using NorreRo.PCC.ViewModels.Conductivity;
using NorreRo.PCC.ViewModels.Conductivity.M800M300ISM;
using NorreRo.PCC.ViewModels.Conductivity.UniCond;
using NorreRo.PCC.ViewModels.Customer;
using NorreRo.PCC.ViewModels.MeasurementUnits;
using NorreRo.PCC.ViewModels.MeasurementUnits.Parts;
using NorreRo.PCC.ViewModels.Reference;
using NorreRo.PCC.ViewModels.SystemDefinition;
using NorreRo.PCC.ViewModels.SystemDefinition.SystemParts;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.MeasurementReadingPart;
using PRIRONOR.Certificates.PCC.Models.SystemPart;
using PRIRONOR.Certificates.PCC.Specification;
using System.Linq;

namespace NorreRo.PCC.MappingProfiles
{
    /// <summary>
    /// Every map is registered in the constructor, which AutoMapper runs when the profile is added
    /// to a configuration.
    /// </summary>
    public class PCCProfile : Profile
    {
        public PCCProfile()
        {
            // Each address and contact member takes the ProposedChange value when a ProposedChange
            // exists and that value is non-null, and otherwise takes the stored field. For
            // example, a ProposedChange with City null and a stored City of "X" yields "X".
            CreateMap<Customer, PCCCustomer>()
                .ForMember(dest => dest.Contact, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Contact ?? src.Contact);
                })
                .ForMember(dest => dest.LocationNumber, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.Address1, opt =>
                {
                    // The proposed value is read from Address, while the stored fallback comes
                    // from Address1.
                    opt.MapFrom((src, dest) => src.ProposedChange?.Address ?? src.Address1);
                })
                .ForMember(dest => dest.Address2, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Address2 ?? src.Address2);
                })
                .ForMember(dest => dest.Address3, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Address3 ?? src.Address3);
                })
                .ForMember(dest => dest.Address4, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Address4 ?? src.Address4);
                })
                .ForMember(dest => dest.City, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.City ?? src.City);
                })
                .ForMember(dest => dest.Contact, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Contact ?? src.Contact);
                })
                .ForMember(dest => dest.Country, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Country ?? src.Country);
                })
                .ForMember(dest => dest.Name, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Name ?? src.Name);
                })
                .ForMember(dest => dest.PhoneNumber, opt =>
                {
                    // Both sides are named Phone, but the result lands in PhoneNumber.
                    opt.MapFrom((src, dest) => src.ProposedChange?.Phone ?? src.Phone);
                })
                .ForMember(dest => dest.PostalCode, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.PostalCode ?? src.PostalCode);
                })
                .ForMember(dest => dest.State, opt =>
                {
                    // StateProvince on either side fills State.
                    opt.MapFrom((src, dest) => src.ProposedChange?.StateProvince ?? src.StateProvince);
                });

            // Device data is flattened for the certificate, and the full source object is also
            // kept.
            CreateMap<Device, PCCDevice>()
                .ForMember(dest => dest.StoredDevice, opt =>
                {
                    // The whole Device is passed through, so StoredDevice is built from it by
                    // whatever map is configured for its type.
                    opt.MapFrom(src => src);
                })
                .ForMember(dest => dest.Model, opt =>
                {
                    opt.MapFrom(src => src.ModelName);
                })
                .ForMember(dest => dest.SerialNumber, opt =>
                {
                    // A non-null ProposedSerialNumber wins over the stored SerialNumber.
                    opt.MapFrom((src, dest) => src.ProposedSerialNumber ?? src.SerialNumber);
                });

            //
            // Specification
            //
            CreateMap<PCCSpecDataCustomer, CustomerVM>();

            // ReverseMap inverts this simple member path, so mapping back fills CustomerName from
            // Name.
            CreateMap<CustomerVM, PCCCustomer>()
                .ForMember(dest => dest.Name, opt =>
                {
                    opt.MapFrom(src => src.CustomerName);
                })
                .ReverseMap();

            // SystemParts is ignored forward and, through the ForMember placed after ReverseMap,
            // backward too, so neither side's parts collection is touched.
            CreateMap<SystemDefinitionData, SystemDefinitionVM>()
                .ForMember(dest => dest.SystemParts, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.SystemParts, opt =>
                {
                    opt.Ignore();
                });

            // These maps rely purely on name matching, so each VM receives only the Part members
            // whose names match its own.
            CreateMap<Part, SystemPartDate2VM>();
            CreateMap<Part, SystemPartInfoBaseVM>();
            CreateMap<Part, SystemPartLotVM>();
            CreateMap<Part, SystemPartManDate2VM>();
            CreateMap<Part, SystemPartManDateVM>();
            CreateMap<Part, SystemPartManTagUnitDateVM>();
            CreateMap<Part, SystemPartManTagVM>();
            CreateMap<Part, SystemPartManUnitDateVM>();
            CreateMap<Part, SystemPartManVM>();
            CreateMap<Part, SystemPartManSerialVM>();
            CreateMap<Part, SystemPartRevTagVM>();
            CreateMap<Part, SystemPartSensorVM>();
            CreateMap<Part, SystemPartSoftTagDate2VM>();
            CreateMap<Part, SystemPartSoftTagVM>();
            CreateMap<Part, SystemPartTagDate2VM>();
            CreateMap<Part, SystemPartTagVerDate2VM>();
            CreateMap<Part, SystemPartCatLotDateVM>();
            CreateMap<Part, SystemPartManPartDateVM>();
            CreateMap<Part, SystemPartPartSerialVM>();
            CreateMap<Part, SystemPartSerialSoftTagDate2VM>();

            CreateMap<ReadingPart, MeasurementPartModelVM>();
            // The reading's Range and RangeFunc are renamed into their Acceptable counterparts.
            CreateMap<ReadingPart, MeasurementPartReadingVM>()
                .ForMember(dest => dest.AcceptableRange, opt =>
                {
                    opt.MapFrom(src => src.Range);
                })
                .ForMember(dest => dest.AcceptableRangeFunc, opt =>
                {
                    opt.MapFrom(src => src.RangeFunc);
                });


            // Each system-part data type pairs with its VM by name matching in both directions.
            CreateMap<SystemPartInfoBase, SystemPartInfoBaseVM>().ReverseMap();
            CreateMap<SystemPartDate2, SystemPartDate2VM>().ReverseMap();
            CreateMap<SystemPartLot, SystemPartLotVM>().ReverseMap();
            CreateMap<SystemPartMan, SystemPartManVM>().ReverseMap();
            CreateMap<SystemPartManSerial, SystemPartManSerialVM>().ReverseMap();
            CreateMap<SystemPartManDate, SystemPartManDateVM>().ReverseMap();
            CreateMap<SystemPartManDate2, SystemPartManDate2VM>().ReverseMap();
            CreateMap<SystemPartManTag, SystemPartManTagVM>().ReverseMap();
            // MeasurementUnits is resolved against the destination's AllMeasurementUnits by Value,
            // and no match gives null. ReverseMap does not invert this resolver, so the way back
            // uses name matching only.
            CreateMap<SystemPartManTagUnitDate, SystemPartManTagUnitDateVM>()
                .ForMember(dest => dest.MeasurementUnits, opt => opt.MapFrom((src,dest) =>
                {
                    return dest.AllMeasurementUnits.FirstOrDefault(p => p.Value == src.MeasurementUnits);
                }))
                .ReverseMap();
            CreateMap<SystemPartManUnitDate, SystemPartManUnitDateVM>()
                .ForMember(dest => dest.MeasurementUnits, opt => opt.MapFrom((src, dest) =>
                 {
                     return dest.AllMeasurementUnits.FirstOrDefault(p => p.Value == src.MeasurementUnits);
                 }))
                .ReverseMap();
            CreateMap<SystemPartRevTag, SystemPartRevTagVM>().ReverseMap();
            // Model becomes the entry in the destination's AllModels whose Value equals the stored
            // model, or null when none matches. The reverse direction maps by name.
            CreateMap<SystemPartSensor, SystemPartSensorVM>()
                .ForMember(dest => dest.Model, opt => opt.MapFrom((src, dest) =>
                {
                    return dest.AllModels.FirstOrDefault(p => p.Value == src.Model);
                }))
                .ReverseMap();
            CreateMap<SystemPartSoftTag, SystemPartSoftTagVM>().ReverseMap();
            CreateMap<SystemPartSoftTagDate2, SystemPartSoftTagDate2VM>().ReverseMap();
            CreateMap<SystemPartTagDate2, SystemPartTagDate2VM>().ReverseMap();
            CreateMap<SystemPartTagVerDate2, SystemPartTagVerDate2VM>().ReverseMap();
            CreateMap<SystemPartCatLotDate, SystemPartCatLotDateVM>().ReverseMap();
            CreateMap<SystemPartManPartDate, SystemPartManPartDateVM>().ReverseMap();
            CreateMap<SystemPartPartSerial, SystemPartPartSerialVM>().ReverseMap();
            CreateMap<SystemPartSerialSoftTagDate2, SystemPartSerialSoftTagDate2VM>().ReverseMap();

            // Measurement-part data maps both ways by matching names.
            CreateMap<MeasurementReadingPartModel, MeasurementPartModelVM>().ReverseMap();
            CreateMap<MeasurementReadingPartReading, MeasurementPartReadingVM>().ReverseMap();

            // Parts is ignored in both directions, as with the system definition.
            CreateMap<MeasurementUnitsData, MeasurementUnitsVM>()
                .ForMember(dest => dest.Parts, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.Parts, opt => opt.Ignore());
            // The screen's multiplier factor range is stored as the factor's actual value.
            CreateMap<decimal, MeasurementFactor>().ForMember(dest => dest.ActualValue, opt => opt.MapFrom(src => src));

            // SystemParts is left out of the reference map both ways, as in the other part-holding
            // maps.
            CreateMap<ReferenceData, ReferenceVM>()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore());

            // ConductivityData feeds three different conductivity VMs, and each VM also maps back
            // into the same data type.
            CreateMap<ConfirmationData, ConfirmationVM>().ReverseMap();
            CreateMap<ConductivityData, ConductivityVM>().ReverseMap();
            CreateMap<ConductivityData, M800M300ISMConductivityVM>().ReverseMap();
            CreateMap<ConductivityData, UniCondConductivityVM>().ReverseMap();

            // In the forward direction the stored Limit goes to LimitVal, and the VM's own Limit
            // is ignored.
            CreateMap<PointChannelEntry, PointChannelEntryVM>()
                .ForMember(dest => dest.LimitVal, opt =>
                {
                    opt.MapFrom((src, dest) => src.Limit);
                })
                .ForMember(dest => dest.Limit, opt => opt.Ignore())
                .ForMember(dest => dest.Point, opt =>
                {
                    // Point is looked up in the destination's AllPointTypes by Value. A stored
                    // point with no matching option leaves Point null.
                    opt.MapFrom((src, dest) =>
                    {
                        return dest.AllPointTypes.FirstOrDefault(p => p.Value == src.Point);
                    });
                })
                .ReverseMap()
                .ForMember(dest => dest.Error, opt =>
                {
                    opt.MapFrom((src, dest) => src.ErrorVal);
                })
                .ForMember(dest => dest.Limit, opt =>
                {
                    opt.MapFrom((src, dest) => src.LimitVal);
                });

            // Relay readings map by name in both directions.
            CreateMap<RelayReadingEntry, RelayReadingEntryVM>().ReverseMap();
            // UoM is chosen from the destination's AllUoM by Value, and the reverse direction
            // copies by name without this lookup.
            CreateMap<ChannelReadingEntry, ChannelReadingEntryVM>()
                .ForMember(dest => dest.UoM, opt =>
                {
                    opt.MapFrom((src,dest) =>
                    {
                        return dest.AllUoM.FirstOrDefault(p => p.Value == src.UoM);
                    });
                })
                .ReverseMap();
        }
    }
}
