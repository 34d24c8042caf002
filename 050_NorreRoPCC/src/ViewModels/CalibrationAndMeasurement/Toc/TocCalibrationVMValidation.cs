/*
 * Registers a validator for TocCalibrationVM that adds no rules of its own.
 */
using NorreRo.Core.Common;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
    public class TocCalibrationVMValidation : MiraCalBaseValidator<TocCalibrationVM>
    {
        public TocCalibrationVMValidation()
        {
        }
    }
}
