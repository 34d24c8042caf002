/*
 * Bit flags for TOC calibration properties that can be combined. For example, LampHoursRemaining |
 * SoftwareVersionLabel equals 3.
 */
using System;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
    [Flags]
    public enum TocCalibrationProperties
    {
        None = 0,
        LampHoursRemaining = 1 << 0, 
        SoftwareVersionLabel = 1 << 1,
        RequiredForExtendedCalibrationLabel = 1<< 2,
        RequiredForStandardCalibrationLabel = 1 << 3
    }
}
