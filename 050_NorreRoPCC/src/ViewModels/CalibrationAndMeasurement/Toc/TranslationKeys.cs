/*
 * Translation keys for the TOC screens: the two header constants equal the literals the config
 * profiles assign, and Slopes and Offsets each hold three numbered keys.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
  public static class TranslationKeys
  {
    public const string TocMeasurementCalibrationAndVerification = "Header_TOCMeasurementCalibrationAndVerification";
    public const string TocMeasurementCalibration = "Header_TOCMeasurementCalibrationData";
    public static string[] Slopes = new string[3]
    {
      "Slope1",
      "Slope2",
      "Slope3"
    };
    public static string[] Offsets = new string[3]
    {
      "Offset1",
      "Offset2",
      "Offset3"
    };
  }
}
