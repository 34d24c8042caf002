/*
 * Converts an ArmService Equipment record into the EquipmentDto subtype that matches its equipment
 * type id. Map switches on the id and hands off to a per-type method. Each of these starts from
 * CreateBase, which copies the shared fields, then uses a record with-expression to add
 * type-specific values, several of them read by DeserializeDetails from the XML in source.Details.
 * The per-type methods and helpers are protected static so the single-type mappers derived from
 * this class can call them directly.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Mappings;

using Common = PRIRONOR.Certificates.Common;

/// <summary>
/// Holds no state, so one instance can serve any number of Map calls.
/// </summary>
public class EquipmentToEquipmentDtoMapper : ITypeMapper<Common.ArmService.Equipment, EquipmentDto>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EquipmentToEquipmentDtoMapper"/> class.
    /// </summary>
    public EquipmentToEquipmentDtoMapper() { }

    /// <summary>
    /// Maps the specified source.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <returns>EquipmentDto.</returns>
    /// <exception cref="System.ArgumentNullException">source</exception>
    public EquipmentDto Map(Common.ArmService.Equipment source)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));

        // The cast does not check the id. An id with no case falls to the default branch, where
        // MapType rejects ids outside EquipmentType with ArgumentException.
        switch ((EquipmentType)source.EquipmentType.Id)
        {
            case EquipmentType.Balance:
                return MapBalance(source);
            case EquipmentType.ReferenceBurette:
                return MapReferenceBurette(source);
            case EquipmentType.Micrometer:
                return MapMicrometer(source);
            case EquipmentType.ResistorBox:
                return MapResistorBox(source);
            case EquipmentType.DigitalMultimeter:
                return MapDigitalMultimeter(source);
            case EquipmentType.GeneratorInterfaceTester:
                return MapGeneratorInterfaceTesterEquipment(source);
            default:
                // Enum members without a case here get a plain EquipmentDto holding only the
                // shared fields.
                return CreateBase<EquipmentDto>(source);
        }
    }

    /// <summary>
    /// Builds T through its parameterless constructor, as the new() constraint requires of every
    /// DTO type used here, and copies the fields common to all equipment. Type comes from MapType,
    /// so an undefined id fails here on every path.
    /// </summary>
    private static T CreateBase<T>(Common.ArmService.Equipment equipment) where T : EquipmentDto, new()
    {
        var result = new T
        {
            Id = equipment.Id,
            EquipmentNumber = equipment.EquipmentNumber,
            CertificateNumber = equipment.CertificateNumber,
            Supplier = equipment.Supplier,
            DateOfIssue = equipment.DateOfIssue,
            CalibrationDueDate = equipment.CalibrationDueDate,
            CalibrationLab = equipment.CalibrationLab,
            Description1 = equipment.Description1,
            Description2 = equipment.Description2,
            Type = MapType(equipment.EquipmentType),
            Uncertainty = equipment.Uncertainty,
        };
        return result;
    }

    protected static BalanceEquipmentDto MapBalance(Common.ArmService.Equipment source)
    {
        // This check is repeated in each mapper because derived classes call these methods
        // directly, without going through Map.
        if (source == null) throw new ArgumentNullException(nameof(source));

        // The with-expression copies the base result and sets ModelType on the copy. No details
        // XML is read, so an empty Details is accepted for balances.
        return CreateBase<BalanceEquipmentDto>(source) with { ModelType = source.ModelType };
    }

    protected static ReferenceBuretteEquipmentDto MapReferenceBurette(Common.ArmService.Equipment source)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));

        var result = CreateBase<ReferenceBuretteEquipmentDto>(source);
        // Throws if Details is null or empty, so burette records must carry details XML.
        var details = DeserializeDetails<ReferenceBuretteEquipmentDetails>(source.Details);
        // The volume list needs exactly one item at each of the fractions 0.1, 0.5 and 1.0, compared
        // by exact equality (a missing or repeated fraction makes Single throw
        // InvalidOperationException). Uncertainties come from the CertifiedVolume of
        // UncertaintyItems, which the settings may leave out: then they stay null.
        result = result with
        {
            BuretteType = source.BuretteType,
            Volume = (decimal?)source.BuretteVolume,
            CertifiedVolumeAt10 = (decimal)details.VolumeItems.Single(i => i.VolumePercentage == 0.1).CertifiedVolume!,
            CertifiedVolumeAt50 = (decimal)details.VolumeItems.Single(i => i.VolumePercentage == 0.5).CertifiedVolume!,
            CertifiedVolumeAt100 = (decimal)details.VolumeItems.Single(i => i.VolumePercentage == 1.0).CertifiedVolume!,
            UncertaintyAt10 = (decimal?)details.UncertaintyItems?.Single(i => i.VolumePercentage == 0.1).CertifiedVolume,
            UncertaintyAt50 = (decimal?)details.UncertaintyItems?.Single(i => i.VolumePercentage == 0.5).CertifiedVolume,
            UncertaintyAt100 = (decimal?)details.UncertaintyItems?.Single(i => i.VolumePercentage == 1.0).CertifiedVolume,
        };
        return result;
    }

    protected static MicrometerEquipmentDto MapMicrometer(Common.ArmService.Equipment source)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));

        var result = CreateBase<MicrometerEquipmentDto>(source);
        // MicrometerAdaptor may be absent from the XML; the ?. operator then leaves both adapter
        // fields null.
        var details = DeserializeDetails<MicrometerEquipmentDetails>(source.Details);

        result = result with
        {
            ModelType = source.ModelType,
            Tolerance = details.Tolerance,
            Repeatability = details.Repeatability,
            Resolution = details.Resolution,
            AdapterSerialNumber = details.MicrometerAdaptor?.SerialNumber,
            AdapterSupplier = details.MicrometerAdaptor?.Supplier,
        };

        return result;
    }

    protected static ResistorBoxEquipmentDto MapResistorBox(Common.ArmService.Equipment source)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));

        ResistorBoxEquipmentDto result;
        var details = DeserializeDetails<ResistorBoxEquipmentDetails>(source.Details);

        // CreateBase already set Uncertainty; this overrides it with source.Uncertainty cast to
        // decimal?. The other two values come from the details XML.
        result = CreateBase<ResistorBoxEquipmentDto>(source) with
        {
            Uncertainty = (decimal?)source.Uncertainty,
            CertifiedValue = details.CertifiedValue,
            TemperatureCoefficient = details.TemperatureCoefficient
        };
        return result;
    }

    protected static DigitalMultimeterEquipmentDto MapDigitalMultimeter(Common.ArmService.Equipment source)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));

        var result = CreateBase<DigitalMultimeterEquipmentDto>(source);
        var details = DeserializeDetails<DigitalMultimeterEquipmentDetails>(source.Details);

        // Copies the voltage and current accuracy figures one-to-one from the details XML; only
        // ModelType comes from the source record.
        result = result with
        {
            ModelType = source.ModelType,
            VoltageValue = details.VoltageValue,
            AccuracySpecification = details.AccuracySpecification,
            DcVoltageAccuracy = details.DcVoltageAccuracy,
            ReadingPercent = details.ReadingPercent,
            RangePercent = details.RangePercent,
            DcCurrentAccuracy = details.DcCurrentAccuracy,
            RangeCurrentAt1A = details.RangeCurrentAt1A,
            RangeCurrentAt100mA = details.RangeCurrentAt100mA,
            RangeCurrentAt10mA = details.RangeCurrentAt10mA,
            ReadingCurrentPercentAt1A = details.ReadingCurrentPercentAt1A,
            ReadingCurrentPercentAt100mA = details.ReadingCurrentPercentAt100mA,
            ReadingCurrentPercentAt10mA = details.ReadingCurrentPercentAt10mA,
            RangeCurrentPercentAt1A = details.RangeCurrentPercentAt1A,
            RangeCurrentPercentAt100mA = details.RangeCurrentPercentAt100mA,
            RangeCurrentPercentAt10mA = details.RangeCurrentPercentAt10mA,
        };
        return result;
    }

    protected static GeneratorInterfaceTesterEquipmentDto MapGeneratorInterfaceTesterEquipment(Common.ArmService.Equipment source)
    {
        if (source is null)
            throw new ArgumentNullException(nameof(source));

        // Supplier was already copied by CreateBase, so this result carries only the shared
        // fields, and no details XML is read.
        var mapped = CreateBase<GeneratorInterfaceTesterEquipmentDto>(source) with
        {
            Supplier = source.Supplier
        };

        return mapped;
    }

    /// <summary>
    /// Parses the string as XML and deserializes its root element into TDeserialize with
    /// XmlSerializer. A null or empty string raises ArgumentNullException, and malformed XML makes
    /// XDocument.Parse throw. The as-cast yields null when the deserialized object is not a
    /// TDeserialize.
    /// </summary>
    protected static TDeserialize DeserializeDetails<TDeserialize>(string details) where TDeserialize : class
    {
        if (string.IsNullOrEmpty(details))
            throw new ArgumentNullException(nameof(details));

        var xmlSerializer = new XmlSerializer(typeof(TDeserialize));

        // The using declaration disposes the reader once deserialization returns.
        using var xmlReader = XDocument.Parse(details).Root.CreateReader();

        return xmlSerializer.Deserialize(xmlReader) as TDeserialize;
    }

    protected static EquipmentType MapType(Common.ArmService.EquipmentType armEqType)
    {
        if (armEqType is null)
        {
            throw new ArgumentNullException(nameof(armEqType));
        }

        // Enum.IsDefined checks exact member values, so an id that matches no member, for example
        // 99, is rejected here instead of being cast to an unnamed enum value.
        if (!Enum.IsDefined(typeof(EquipmentType), (int)armEqType.Id))
        {
            // The message reports the type's Name rather than its numeric id.
            throw new ArgumentException($"Provided {armEqType.Name} is not in range of enum EquipmentType");
        }

        return (EquipmentType)armEqType.Id;
    }
}
