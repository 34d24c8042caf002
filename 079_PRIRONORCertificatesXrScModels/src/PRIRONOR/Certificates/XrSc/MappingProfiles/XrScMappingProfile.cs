namespace PRIRONOR.Certificates.XrSc.MappingProfiles
{
    using PRIRONOR.Certificates.XrSc.Models;
    using PRIRONOR.Certificates.XrSc.Models.Specification;
    using PRIRONOR.TypeMapping;

    /// <summary>
    /// Mapping profile container. Must be registered with the ServiceLocator during startup.
    /// </summary>
    public class XrScMappingProfile : TypedProfile<XrScCertificate>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XrScMappingProfile" /> class.
        /// </summary>
        public XrScMappingProfile()
        {
            // Properties pair by name: Manufacturer, Model, SerialNumber, CalibrationDueDate and
            // ExposureRate. ReverseMap lets StoreSpecificationData write them back.
            this.CreateMap<XrScSpecificationData, SpecificTestingProcedures>().ReverseMap();
            // Only SelectedDiagram matches by name here, so Measurements is not carried through
            // the specification.
            this.CreateMap<XrScSpecificationData, Models.RadiationMeasurements.RadiationMeasurements>().ReverseMap();
        }
    }
}
