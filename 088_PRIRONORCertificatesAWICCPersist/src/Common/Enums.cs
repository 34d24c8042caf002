using System;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Common
{
    /// <summary>
    /// Represents automatic weighing types for catchweigher and checkweigher.
    /// </summary>
    public enum AutomaticWeighingTypeDataModel
    {
        /// <summary>
        /// Stored by ordinal unless serialized as names, so members must not be reordered once data
        /// is persisted.
        /// </summary>
        Catchweigher,

        Checkweigher
    }

    /// <summary>
    /// Represents available belt directions in the electrical component selection/static formula screen.
    /// </summary>
    public enum BeltDirectionDataModel
    {
        /// <summary>
        /// The default value 0, which a model that never set a direction holds.
        /// </summary>
        NoSpecified,

        Inbound,

        Outbound
    }

    /// <summary>
    /// Represents a correction factor type.
    /// </summary>
    public enum CorrectionFactorTypeDataModel
    {
        /// <summary>
        /// Correction factor scope; reordering would change the stored ordinals.
        /// </summary>
        Global,

        Matrix,

        Package
    }

    /// <summary>
    /// Represents display mode available for weighing.
    /// </summary>
    public enum DisplayModeDataModel
    {
        /// <summary>
        /// Display mode used while weighing; HighResolution is the default value 0.
        /// </summary>
        HighResolution,

        Normal
    }

    /// <summary>
    /// Represents available methods to perform indication collection.
    /// </summary>
    public enum IndicationCollectMethodDataModel
    {
        /// <summary>
        /// Manual entry is the default value 0.
        /// </summary>
        Manual,

        /// <summary>
        /// LMDC and USB are used as plain names with no further meaning in this code.
        /// </summary>
        LMDC,

        /// <summary>
        /// New methods should be appended after this member so existing stored ordinals keep their
        /// meaning.
        /// </summary>
        USB,
    }

    /// <summary>
    /// Kind of instrument range layout; MultiInterval is the default value 0.
    /// </summary>
    public enum InstrumentTypeDataModel
    {
        /// <summary>
        /// MultiInterval and MultipleRange differ only by name here; any logic that tells them
        /// apart lives elsewhere.
        /// </summary>
        MultiInterval,
        MultipleRange,
        /// <summary>
        /// SingleRange is last, so it is never the default value.
        /// </summary>
        SingleRange
    }

    /// <summary>
    /// Represents MID verifications results.
    /// </summary>
    public enum MIDVerificationsResultDataModel
    {
        /// <summary>
        /// Right is the default value 0, so an unset verification reads as Right.
        /// </summary>
        Right,

        Wrong
    }

    /// <summary>
    /// Represents an available certification stages.
    /// </summary>
    [Flags]
    public enum StageDataModel
    {
        /// <summary>
        /// Initial is 0, so HasFlag(Initial) is true for every value, and Initial cannot be tested
        /// as a bit, only by equality.
        /// </summary>
        Initial = 0,
        /// <summary>
        /// Single bits let stages combine, for example AsFound | AsLeft = 3.
        /// </summary>
        AsFound = 1 << 0,
        AsLeft = 1 << 1,
        /// <summary>
        /// The highest bit is 4, so the full set AsFound | AsLeft | Final = 7.
        /// </summary>
        Final = 1 << 2
    }

    /// <summary>
    /// Represents test results.
    /// </summary>
    public enum TestResultDataModel
    {
        /// <summary>
        /// Completed is the default value 0, so an unset result reads as Completed rather than NA.
        /// </summary>
        Completed,

        Passed,

        Failed,

        Warning,

        /// <summary>
        /// NA is last; a new result should be appended after it so persisted ordinals keep their
        /// meaning.
        /// </summary>
        NA,

        Skipped
    }
}
