/*
 * AutoMapper profile for photo-eye data. DTOs and candidates map both ways, while the domain
 * aggregate, the entity and the read model map only into DTOs.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Mappings
{
    public class PhotoEyeMappings : Profile
    {
        public PhotoEyeMappings()
        {
            CreateMap<PhotoEyesDto, PhotoEyesCandidate>().ReverseMap();
            CreateMap<PhotoEyeDto, PhotoEyeCandidate>().ReverseMap();
            // The aggregate's Id becomes the DTO's Stage, and its PhotoEyeList becomes PhotoEyes.
            // The query handler later overwrites Stage with the current stage name.
            CreateMap<PhotoEyes, PhotoEyesDto>()
                .ForMember(d => d.PhotoEyes, o => { o.MapFrom(s => s.PhotoEyeList); } )
                .ForMember(d => d.Stage, o => { o.MapFrom(s => s.Id); });
            // Each entity's Id is taken as its lane number.
            CreateMap<PhotoEye, PhotoEyeDto>().ForMember(d => d.LaneNumber, o => o.MapFrom(s => s.Id));
            CreateMap<PhotoEyeReadModel, PhotoEyeDto>();
        }
    }
}
