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

    Weighbridge
}
