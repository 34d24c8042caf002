/*
 * Groups the device and method descriptors with the repeatability test data, so the whole
 * definition is stored as one object.
 */
using MethodDescriptor = PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects.MethodDescriptor;
using DeviceDescriptor = PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects.DeviceDescriptor;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.StaticRepeatability;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.StaticRepeatability.DataModels
{
    /// <summary>
    /// Model used for storing the entire model of static repeatability
    /// </summary>
    internal class StaticRepeatabilityObjectModel
    {
        /// <summary>
        /// Both descriptor types are aliased from the static eccentricity context, so the two
        /// object models share them.
        /// </summary>
        public DeviceDescriptor DeviceDescriptor { get; set; }
        public MethodDescriptor MethodDescriptor { get; set; }
        public StaticRepeatabilityTestDataModel DataModel { get; set; }
    }
}
