/*
 * Registers the AutoMapper map from Equipment to EquipmentDto. Members with the same name map by
 * convention, and Type is converted from the equipment type's Name string through
 * GetEnumFromStringValue.
 */
using AutoMapper;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.Mappings
{
    public class EquipmentProfile : Profile
    {
        public EquipmentProfile()
        {
            CreateMap<Equipment, EquipmentDto>()
                .ForMember(d => d.Type, o => o.MapFrom(s => typeof(EquipmentType).GetEnumFromStringValue(s.EquipmentType.Name)));
        }
    }
}
