/*
 * Kinds of calibration info, numbered explicitly from Base = 0 up to ReferenceTestPoint = 4.
 */
namespace NorreRo.PPM.LookupFiles
{
    public enum CalibrationInfoType
    {
        Base = 0,
        Info = 1,
        Reference = 2,
        ReferenceLED = 3,
        ReferenceTestPoint = 4
    }
}
