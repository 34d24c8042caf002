using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Factories
{
    /// <summary>Creates the holders of the test equipment kinds a TCC certificate uses.</summary>
    public interface IEquipmentHolderFactory
    {
        EquipmentHolder<MicrometerCandidate, MicrometerEntity> CreateMicrometerHolder();

        EquipmentHolder<DigitalMultimeterCandidate, DigitalMultimeterEntity> CreateDigitalMultimeterHolder();

        EquipmentHolder<ResistorBoxCandidate, ResistorBoxEntity> CreateResistorBoxHolder();

        EquipmentHolder<GeneratorInterfaceTesterCandidate, GeneratorInterfaceTesterEntity> CreateGeneratorInterfaceTester();
    }
}
