/*
 * Reads the equipment aggregate back out of a stored certificate data model, building it through
 * EquipmentAggregate.Create with the injected holder factory and restoring the
 * keep-for-next-certificate flag. Every failure path logs an error and returns null, the same
 * result as a certificate without equipment, so callers cannot tell the two apart.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Domain;
using PRIRONOR.Certificates.TCC.Domain.Equipment;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Factories;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Equipment;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Mappings
{
    public class
        EquipmentDataModelReadMapper : DataModelReader<CertificateDataModel, EquipmentAggregate>
    {
        private readonly IEquipmentHolderFactory _holderFactory;
        private readonly ILogger _logger;

        public EquipmentDataModelReadMapper(IEquipmentHolderFactory holderFactory, ILogger logger)
        {
            _holderFactory = holderFactory.ThrowIfNull(nameof(holderFactory));
            _logger = logger.ThrowIfNull(nameof(logger));
        }

        /// <summary>
        /// Rebuilds the equipment from the stored certificate: which equipment the tests need follows
        /// from the stored certificate mode and devices (as when it was created), the stored items are
        /// set again. A certificate stored without equipment gives none.
        /// </summary>
        public override EquipmentAggregate Read(CertificateDataModel source)
        {
            source.ThrowIfNull(nameof(source));
            var equipment = source.Equipment;
            if (equipment == null)
            {
                return null;
            }

            // With the null-conditional operators, a missing Devices or list gives null, and null
            // > 0 is false in C#. For example, a certificate with no devices record counts as
            // needing neither burette drive nor DSens equipment.
            var availability = new EquipmentAvaibilityCandidate(
                source.CertificateMode == TitratorCertificateModeDataModel.Coulometric,
                source.Devices?.BuretteDrives?.Count > 0,
                source.Devices?.DSenses?.Count > 0);
            // Each ToCandidate returns null for an item that was never stored, leaving that slot
            // empty.
            var stored = new DefaultEquipmentCandidate(
                equipment.Micrometer.ToCandidate(),
                equipment.DigitalMultimeter.ToCandidate(),
                equipment.ResistorBox.ToCandidate(),
                equipment.GeneratorInterfaceTester.ToCandidate());

            // Check runs SetStoreForNextCertificate only after Create succeeded and turns its
            // failure into the overall failure. On success it keeps the created aggregate as the
            // value.
            var read = EquipmentAggregate.Create(new CreateEquipmentCandidate(availability, stored), _holderFactory)
                .Check(aggregate => aggregate.SetStoreForNextCertificate(equipment.StoreForNextCertificate));
            if (read.IsFailure)
            {
                _logger.Error("The test equipment of the stored certificate could not be read.");
                return null;
            }

            return read.Value;
        }
    }
}
