/*
 * String keys for CRU calibration labels. Each constant's value is identical to its field name.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU
{
    public static class TranslationKeys
    {
        public const string CellConstant = "CellConstant";
        public const string TempConstant = "TempConstant";
        public const string Compensated = "Compensated";
        public const string Uncompensated = "Uncompensated";
        public const string Temperature = "Temperature";
    }
}
