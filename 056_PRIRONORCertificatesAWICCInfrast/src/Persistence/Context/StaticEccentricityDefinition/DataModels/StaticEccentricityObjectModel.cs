using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.StaticEccentricity;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.StaticEccentricityDefinition.DataModels
{
    /// <summary>
    /// Model used for storing the entire model of static eccentricity
    /// </summary>
    internal sealed class StaticEccentricityObjectModel
    {
        /// <summary>
        /// Descriptors are kept with the test data so the whole model can be stored as one object.
        /// </summary>
        public DeviceDescriptor DeviceDescriptor { get; set; }
        public MethodDescriptor MethodDescriptor { get; set; }
        public StaticEccentricityDataModel DataModel { get; set; }
    }
}
