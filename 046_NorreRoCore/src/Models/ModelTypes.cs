/*
 * Declares enums for message kind, model type and validation kind. Each ModelTypes member has a
 * StringValue attribute whose text can differ from the member name, such as DrInstrument with "D+R
 * Instrument" and Ph with "pH". None of these enums sets explicit values.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Core.Models
{
    public enum MessageType
    {
        Error,
        Warning,
        Info,
        // FLV's device type screen tags its department-address rule with it (told apart from the
        // plain required-field errors).
        ExtendedValidation
    }
    /// <summary>
    /// Members number from zero in declaration order, so inserting a member shifts every later
    /// value. The StringValue text is a separate label and is unaffected.
    /// </summary>
    public enum ModelTypes
    {
        [StringValue("Weighing")]
        Weighing,
        [StringValue("Metal Detector")]
        MetalDetector,
        [StringValue("Thermal")]
        Thermal,
        [StringValue("Titrator")]
        Titrator,
        [StringValue("Terminal")]
        Terminal,
        [StringValue("Check Weigher")]
        CheckWeigher,
        [StringValue("XRay")]
        XRay,
        [StringValue("Accessories")]
        Accessories,
        [StringValue("Autochem")]
        Autochem,
        [StringValue("D+R Instrument")]
        DrInstrument,
        [StringValue("Dimensioning")]
        Dimensioning,
        [StringValue("Pipettes")]
        Pipettes,
        [StringValue("pH")]
        Ph,
        [StringValue("PRO")]
        Pro,
        [StringValue("Vision")]
        Vision,
        [StringValue("Quantos")]
        Quantos,
        [StringValue("Beam Comparator")]
        BeamComparator,
        [StringValue("Curved Bar Scanner")]
        CurvedBarScanner
    }
    public enum ValidationType
    {
        Custom,
        FluentValidation,
    }
}
