/*
 * Stores an equipment aggregate into a certificate data model. Both MapAsync overloads finish
 * synchronously and return a completed task. The first starts from an empty CertificateDataModel;
 * the second writes into the given one and returns that same instance, so other data already on it
 * is kept and only its Equipment is replaced.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Domain.Equipment;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Equipment;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Equipment.Mappings
{
    public partial class EquipmentAggregateWriteMapper : IAsyncTypeMapper<EquipmentAggregate, CertificateDataModel>
    {
        private readonly ILogger _logger;

        public EquipmentAggregateWriteMapper(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public Task<CertificateDataModel> MapAsync(EquipmentAggregate source, CancellationToken cancellationToken)
        {
            return MapAsync(source, new CertificateDataModel(), cancellationToken);
        }

        public Task<CertificateDataModel> MapAsync(EquipmentAggregate source, CertificateDataModel initial, CancellationToken cancellationToken)
        {
            ApplyFrom(source, initial, _logger);

            return Task.FromResult(initial);
        }

        /// <summary>
        /// Stores the equipment that the certificate's tests use (the available equipment) and the
        /// flag to keep it for the next certificate; equipment not selected yet is stored as none.
        /// </summary>
        private static void ApplyFrom(EquipmentAggregate source, CertificateDataModel dataModel, ILogger logger)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (dataModel == null) throw new ArgumentNullException(nameof(dataModel));

            var available = source.GetAvailableEquipment();
            // On failure the data model is returned with its previous Equipment untouched and only
            // an error is logged, so the caller is not told that nothing was stored.
            if (available.IsFailure)
            {
                logger.Error("The test equipment of the certificate could not be read to be stored.");
                return;
            }

            // Entries whose Value is null are filtered out before the same array is handed to all
            // four conversions.
            var items = available.Value.Select(e => e.Value).Where(e => e != null).ToArray();
            // A new EquipmentDataModel replaces any earlier one, so stored items not in the
            // available set do not survive a write.
            dataModel.Equipment = new EquipmentDataModel
            {
                Micrometer = items.ToMicrometerDataModel(),
                DigitalMultimeter = items.ToDigitalMultimeterDataModel(),
                ResistorBox = items.ToResitorBoxDataModel(),
                GeneratorInterfaceTester = items.ToGeneratorInterfaceDataModel(),
                StoreForNextCertificate = source.StoreForNextCertificate
            };
        }
    }
}
