namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

/// <summary>
/// Instrument range type.
/// </summary>
public enum InstrumentType {
    MultiInterval,
    MultipleRange,
    SingleRange,
    WindowComparator,

    Customer,

    Substandard,

    Standard,

    Unknown,

    Weighbridge,
    // The instrument types of a weighing device model (the device record's).
    NTEPClassIII,
    OIMLClassIII,
    Other
}
