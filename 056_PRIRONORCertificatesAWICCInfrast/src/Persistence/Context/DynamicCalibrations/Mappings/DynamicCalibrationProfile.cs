/*
 * Configures AutoMapper conversions between dynamic calibration aggregates and their stored form
 * inside a certificate data model. When writing, a collection of calibrations fills the
 * certificate's calibration list through the shared data-model maps. When reading, each stored row
 * is wrapped with the weighing type of the certificate's device. The reverse object-model map then
 * uses that type to choose the catchweigher or checkweigher subtype.
 */
using System.Collections.ObjectModel;
using System.Linq;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Aggregates;
using PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicCalibrations.DataModels;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicCalibration;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.DynamicCalibrations.Mappings
{
    #region Using Directives



    #endregion
    public sealed class DynamicCalibrationProfile : Profile
    {
        public DynamicCalibrationProfile()
        {
            CreateMap<DynamicCalibration, DynamicCalibrationObjectModel>()
                .ForMember(d => d.DataModel, o => o.MapFrom(s => s))
                .ReverseMap()
                .ConstructUsing((s, c) =>
                {
                    // A catchweigher builds the catchweigher subtype and a checkweigher builds the
                    // checkweigher subtype; any other type yields default, a null calibration. The
                    // cast lets the nested conditional share one result type.
                    return s.DeviceType == AutomaticWeighingType.Catchweigher
                        ? c.Mapper.Map<DynamicCatchweigherCalibration>(s.DataModel)
                        : s.DeviceType == AutomaticWeighingType.Checkweigher
                            ? (DynamicCalibration)c.Mapper.Map<DynamicCheckweigherCalibration>(s.DataModel)
                            : default;
                });
            

            // The base map the subtype maps include: the test id and result (only a catchweigher has an
            // observed error).
            CreateMap<DynamicCalibration, DynamicCalibrationDataModel>()
                .ForMember(d => d.ObservedError, o => o.Ignore())
                .ReverseMap();

            // The subtype maps take the base member settings through IncludeBase, so each
            // subtype's test id and result are mapped the same way.
            CreateMap<DynamicCheckweigherCalibration, DynamicCalibrationDataModel>()
                .IncludeBase<DynamicCalibration, DynamicCalibrationDataModel>()
                .ReverseMap();

            CreateMap<DynamicCatchweigherCalibration, DynamicCalibrationDataModel>()
                .IncludeBase<DynamicCalibration, DynamicCalibrationDataModel>()
                .ReverseMap();
            CreateMap<ReadOnlyCollection<DynamicCalibration>, CertificateDataModel>()
                .ForMember(d => d.DynamicCalibration, o => o.MapFrom(s => s));
            // Every row in a certificate gets the same device type, converted by enum name through
            // the mapper. The rows are materialised with ToArray before being wrapped in the
            // read-only collection.
            CreateMap<CertificateDataModel, ReadOnlyCollection<DynamicCalibrationObjectModel>>()
                .ConstructUsing((s, c) => new ReadOnlyCollection<DynamicCalibrationObjectModel>(s
                    .DynamicCalibration
                    .Select(x => new DynamicCalibrationObjectModel
                    {
                        DeviceType = c.Mapper.Map<AutomaticWeighingType>(s.Device.AutomaticWeighingType.ToString()),
                        DataModel = x
                    }).ToArray()));
                  
        }
    }
}
