using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Domain;
using PRIRONOR.Certificates.TCC.Domain.Equipment;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Factories;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Equipment;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Mappings
{
    /// <summary>
    /// Reads equipment from a stored certificate; the holder factory and logger are required and
    /// checked at construction.
    /// </summary>
    public class
        EquipmentDataModelReadMapper : DataModelReader<CertificateDataModel, EquipmentAggregate>
    {
        private readonly IEquipmentHolderFactory _holderFactory;
        private readonly ILogger _logger;

        public EquipmentDataModelReadMapper(IEquipmentHolderFactory holderFactory, ILogger logger)
        {
            // Both dependencies are checked here, so a missing one fails when the reader is built,
            // not when it first reads.
            _holderFactory = holderFactory.ThrowIfNull(nameof(holderFactory));
            _logger = logger.ThrowIfNull(nameof(logger));
        }
    }
}
