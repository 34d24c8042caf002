/*
 * Converts a ValueChangeReason into the RestartTestReason with the same meaning through a single
 * extension method. It is a switch that returns one restart reason for each of twelve listed
 * values and throws for any other value.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.TCC.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.Common.Calibrations {
  public static class CalibrationMapExtensions {
    /// <summary>
    /// Maps the restart dialog's reasons onto the restart reasons of the same meaning, and each
    /// Need* value-change reason one-to-one onto the restart reason with the same name.
    /// </summary>
    public static RestartTestReason ToDto(this ValueChangeReason valueChangeReason) {
      // Every case returns at once, so no case falls through to the next. A reason missing from
      // this list, or an integer cast to the enum that names no member, reaches the default
      // branch.
      switch (valueChangeReason) {
        case ValueChangeReason.CancelInterrupted:
          return RestartTestReason.TestWasInterruptedExternally;

        case ValueChangeReason.CancelTechnicalSoftwareDeviceMalfunction:
          return RestartTestReason.TechnicalMalfunctionOfDeviceOrSoftware;

        case ValueChangeReason.CancelIncorrectTestSetupParams:
          return RestartTestReason.IncorrectTestSetup;

        case ValueChangeReason.EnvDisturbance:
          return RestartTestReason.EnvironmentalDisturbanceCausedAnIssueWithTheReadings;

        case ValueChangeReason.HandlingError:
          return RestartTestReason.HandlingError;

        case ValueChangeReason.FailureRequiresTroubleshooting:
          return RestartTestReason.FailureOfTestsRequiresTroubleShooting;

        case ValueChangeReason.NeedSystemLeakStep:
          return RestartTestReason.NeedSystemLeakStep;

        case ValueChangeReason.NeedLowPressureStep:
          return RestartTestReason.NeedLowPressureStep;

        case ValueChangeReason.NeedHighPressureStep:
          return RestartTestReason.NeedHighPressureStep;

        case ValueChangeReason.NeedAutomaticPointTrimming:
          return RestartTestReason.NeedAutomaticPointTrimming;

        case ValueChangeReason.NeedTemperatureEquilibrationStepStart:
          return RestartTestReason.NeedTemperatureEquilibrationStepStart;

        case ValueChangeReason.NeedTemperatureMeasurementStepStart:
          return RestartTestReason.NeedTemperatureMeasurementStepStart;

        // Throwing instead of returning a fallback means a newly added ValueChangeReason needs its
        // own case here. Otherwise callers get an ArgumentException whose message names the
        // unmapped value.
        default:
          throw new ArgumentException($"Reason '{valueChangeReason}' could not be mapped");
      }
    }
  }
}
