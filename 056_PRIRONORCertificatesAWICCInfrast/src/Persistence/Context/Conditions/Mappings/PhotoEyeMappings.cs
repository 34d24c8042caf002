/*
 * Defines AutoMapper maps between photo-eye domain objects and a certificate's stored photo-eye
 * data. The domain PhotoEyes collection fills the certificate's PhotoEyes member. Each group's Id
 * becomes Stage, and its PhotoEyeList becomes PhotoEyesConfiguration. Each single photo eye's Id
 * becomes LaneNumber, and every map here also runs in reverse.
 */
using System.Collections.ObjectModel;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Entities;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Conditions.Mappings;

public class PhotoEyeMappings : Profile
{
    public PhotoEyeMappings()
    {
        //Домен -> DataModel
        CreateMap<ReadOnlyCollection<PhotoEyes>, CertificateDataModel>()
            .ForMember(d => d.PhotoEyes,
                o => o.MapFrom(s => s));

        //DataModel -> Домен
        //Коллекция -> Коллекция
        CreateMap<CertificateDataModel, ReadOnlyCollection<PhotoEyesDataModel>>()
            .ConstructUsing(c =>
                c.PhotoEyes)
            .ForAllOtherMembers(s => s.Ignore());

        //Одиночный элемент
        CreateMap<PhotoEyes, PhotoEyesDataModel>()
            .ForMember(d => d.Stage,
                o => o.MapFrom(s => s.Id)
            ).ForMember(d => d.PhotoEyesConfiguration,
                o => o.MapFrom(s => s.PhotoEyeList))
            .ReverseMap();

        // Used for every element of PhotoEyeList when a group is mapped.
        CreateMap<PhotoEye, PhotoEyeDataModel>()
            .ForMember(d => d.LaneNumber,
                o => o.MapFrom(s => s.Id))
            .ReverseMap();
    }
}
