/*
 * Rebuilds the test-equipment aggregate from certificate data. The stored balance and reference
 * burette are copied field by field into candidates, and the aggregate's Create checks and
 * assembles them. The certified volumes and uncertainties are taken as their OriginalValue. A
 * missing set, balance, burette or Uncertainty95 throws rather than yielding null.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Candidates;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Equipment;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Readers
{
    public class TestEquipmentReader : DataModelReader<CertificateDataModel, TestEquipmentAggregate>
    {
        public override TestEquipmentAggregate? Read(CertificateDataModel? source)
        {
            source.ThrowIfNull(nameof(source));
            // The error names the path as "source.EquipmentSet", so the message shows which level
            // was missing.
            source!.EquipmentSet.ThrowIfNull($"{nameof(source)}.{nameof(source.EquipmentSet)}");

            // Balance is only asserted with !, so if it is null, reading balanceData.Id below
            // throws a NullReferenceException.
            var balanceData = source!.EquipmentSet!.Balance!;
            var balanceCandidate = new BalanceCandidate
            {
                Id = balanceData.Id,
                CertificateNumber = balanceData.CertificateNumber,
                DateOfIssue = balanceData.DateOfIssue,
                EquipmentNumber = balanceData.EquipmentNumber,

                ModelType = balanceData.ModelType
            };

            var referenceBuretteData = source.EquipmentSet!.ReferenceBurette!;
            // Uncertainty95 is nullable, and the .Value on the lifted expression throws
            // InvalidOperationException when it or its OriginalValue is null.
            var referenceBuretteCandidate = new ReferenceBuretteCandidate
            {
                Id = referenceBuretteData.Id,
                EquipmentNumber = referenceBuretteData.EquipmentNumber,
                CertificateNumber = referenceBuretteData.CertificateNumber,
                DateOfIssue = referenceBuretteData.DateOfIssue,

                BuretteType = referenceBuretteData.BuretteType,
                Volume = referenceBuretteData.Volume,
                CertifiedVolumeAt10 = referenceBuretteData.CertifiedVolumeAt10.OriginalValue,
                CertifiedVolumeAt50 = referenceBuretteData.CertifiedVolumeAt50.OriginalValue,
                CertifiedVolumeAt100 = referenceBuretteData.CertifiedVolumeAt100.OriginalValue,
                UncertaintyAt10 = referenceBuretteData.UncertaintyAt10.OriginalValue,
                UncertaintyAt50 = referenceBuretteData.UncertaintyAt50.OriginalValue,
                UncertaintyAt100 = referenceBuretteData.UncertaintyAt100.OriginalValue,
                Uncertainty95 = (double)(referenceBuretteData.Uncertainty95?.OriginalValue).Value
            };
            // Value throws if Create rejects the candidates, so a caller of this reader gets an
            // exception, not a failed result.
            return TestEquipmentAggregate.Create(new TestEquipmentCandidate(balanceCandidate, referenceBuretteCandidate)).Value;
        }
    }
}
