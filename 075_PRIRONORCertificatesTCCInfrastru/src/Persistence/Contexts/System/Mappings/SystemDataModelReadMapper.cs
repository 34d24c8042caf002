/*
 * Rebuilds the system aggregate from a stored certificate. It gathers the stored sensors and
 * burette drives, then sorts their device ids by stored component type into a creation candidate.
 * The aggregate is then built through SystemAggregate.Create with the injected specification
 * factory.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Mappings
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;
    using PRIRONOR.Certificates.Shared.Repositories;
    using PRIRONOR.Certificates.Shared.Types;
    using NorreRo.Common.Domain.Extensions;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Aggregates;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
    using global::System;
    using Castle.Core.Logging;

    /// <summary>
    ///     Maps a system data model data object to system aggregate
    /// </summary>
    public class SystemDataModelReadMapper : DataModelReader<CertificateDataModel, SystemAggregate>
    {
        /// <summary>
        /// The logger and the validator are checked in Read but not otherwise used here.
        /// </summary>
        private readonly ILogger _logger;
        private readonly ICertificateIdValidator _certificateIdValidator;
        private readonly ISpecificationFactory _specFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemDataModelReadMapper"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="certificateIdValidator">The certificate identifier validator.</param>
        /// <param name="specFactory">The spec factory.</param>
        public SystemDataModelReadMapper(ILogger logger, ICertificateIdValidator certificateIdValidator, ISpecificationFactory specFactory)
        {
            _logger = logger;
            _certificateIdValidator = certificateIdValidator;
            _specFactory = specFactory;
        }

        /// <inheritdoc />
        public override SystemAggregate Read(CertificateDataModel source)
        {
            // Dependencies are null-checked on each Read call, not in the constructor, so a mapper
            // built with nulls fails only when it is used.
            _logger.ThrowIfNull("logger");
            _certificateIdValidator.ThrowIfNull("certificateIdValidator");
            _specFactory.ThrowIfNull("specFactory");

            // Union combines the two lists and drops entries the default equality comparer treats
            // as equal.
            var allDevices = source.Devices.DSenses.Union<DeviceDataModel>(source.Devices.BuretteDrives);

            // Devices are grouped by their stored ComponentType, not by the list they came from. A
            // device of any other type ends up in neither group.
            var candidate = new Domain.SystemInfo.Candidates.CreateSystemCandidate(
                allDevices.Where(d => d.ComponentType == ComponentTypeDataModel.Buret).Select(d => DeviceId.Create((int)d.DeviceId).Value).AsReadOnlyCollection(),
                allDevices.Where(d => d.ComponentType == ComponentTypeDataModel.DSens).Select(d => DeviceId.Create((int)d.DeviceId).Value).AsReadOnlyCollection());

            var res = SystemAggregate.Create(candidate, _specFactory);
            // The aggregate is returned from the creation result without checking whether creation
            // succeeded.
            return res.Value;
        }
    }
}
