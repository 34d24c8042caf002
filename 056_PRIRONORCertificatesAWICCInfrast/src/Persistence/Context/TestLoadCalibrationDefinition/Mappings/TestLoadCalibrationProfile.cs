using System.Collections.Generic;
using System.Collections.ObjectModel;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Common;
using PRIRONOR.Certificates.AWICC.Persistence.Models.TestLoadCalibration;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.TestLoadCalibrationDefinition.Mappings
{
    /// <summary>
    /// The package (test load) calibrations, stored in the certificate data as TestLoadCalibrationTests, one per
    /// article (the calibration's id is the article id), with their A-B-B-A indications and results.
    /// </summary>
    public class TestLoadCalibrationProfile : Profile
    {
        public TestLoadCalibrationProfile()
        {
            CreateMap<TestLoadCalibrationIndication, TestLoadCalibrationIndicationDataModel>()
                .IncludeBase<AwiccIndication, AwiccIndicationDataModel>()
                .ForMember(d => d.ValueType, o => o.MapFrom(s => s.ValueType.Name));

            // The indication is rebuilt through its constructor: the stored value type and the stored indication (read
            // by the base map alone, which must not include this one, or it would rebuild the indication without end).
            CreateMap<TestLoadCalibrationIndicationDataModel, TestLoadCalibrationIndication>()
                .ForCtorParam("valueType", o => o.MapFrom(s => IndicationValueType.Create(s.ValueType).Value))
                .ForCtorParam("indication", o => o.MapFrom(s => (AwiccIndicationDataModel)s));

            CreateMap<TestLoadCalibrationResults, TestLoadCalibrationResultsDataModel>()
                .ReverseMap()
                .ConvertUsing((s, _, ctx) => s == null ? null : TestLoadCalibrationResults.Create(ctx.Mapper.Map<decimal>(s.ReferenceNetWeight),
                    ctx.Mapper.Map<decimal>(s.ReferenceGrossWeight), ctx.Mapper.Map<decimal>(s.MeasurementUncertainty)));

            CreateMap<TestLoadCalibration, TestLoadCalibrationDataModel>()
                .ForMember(d => d.ArticleId, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.IndicationCollectMethod, o => o.Ignore())
                .ForMember(d => d.UnitOfMeasure, o => o.MapFrom(s => s.DeviceDescriptor.UnitOfMeasure))
                .ForMember(d => d.Ranges, o => o.MapFrom(s => s.DeviceDescriptor.Ranges))
                .ForMember(d => d.UseNAWI, o => o.MapFrom(s => s.DeviceDescriptor.UseNAWI));

            CreateMap<TestLoadCalibrationDataModel, TestLoadCalibration>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.ArticleId))
                .ForMember(d => d.DeviceDescriptor, o => o.MapFrom((s, _, __, ctx) => DeviceDescriptor.Create(ctx.Mapper.Map<MassUnitOfMeasure>(s.UnitOfMeasure),
                    RangeList.Create(ctx.Mapper.Map<IEnumerable<Range>>(s.Ranges)), s.UseNAWI)))
                .ForMember("_indications", o => o.MapFrom(s => s.Indications));

            CreateMap<TestLoadCalibration, TestLoadCalibrationResultsReadModel>();

            CreateMap<ReadOnlyCollection<TestLoadCalibration>, CertificateDataModel>()
                .ForMember(d => d.TestLoadCalibrationTests, o => o.MapFrom(s => s));

            CreateMap<CertificateDataModel, ReadOnlyCollection<TestLoadCalibrationDataModel>>()
                .ConstructUsing(c => c.TestLoadCalibrationTests);
        }
    }
}
