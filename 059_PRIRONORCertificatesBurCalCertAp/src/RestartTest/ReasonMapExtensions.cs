using System;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.RestartTest;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.BurCalCert.Application.RestartTest
{
    /// <summary>
    /// Provides mapping methods for restart test reasons.
    /// </summary>
    public static class ReasonMapExtensions
    {
        /// <summary>
        /// Maps <see cref="ValueChangeReason"/> to <see cref="RestartTestReason"/>.
        /// </summary>
        /// <param name="valueChangeReason">Value change reason to map.</param>
        /// <returns>Dto.</returns>
        public static RestartTestReason ToDto(this ValueChangeReason valueChangeReason)
        {
            // The restart dialog's reasons map onto the restart reasons of the same meaning, the
            // others one to one by name. Any value not listed, such as a new enum member added
            // later, throws ArgumentException, so each new reason needs its own arm here.
            return valueChangeReason switch
            {
                ValueChangeReason.CancelInterrupted => RestartTestReason.TestWasInterruptedExternally,
                ValueChangeReason.CancelTechnicalSoftwareDeviceMalfunction => RestartTestReason.TechnicalMalfunctionOfDeviceOrSoftware,
                ValueChangeReason.CancelIncorrectTestSetupParams => RestartTestReason.IncorrectTestSetup,
                ValueChangeReason.EnvDisturbance => RestartTestReason.EnvironmentalDisturbanceCausedAnIssueWithTheReadings,
                ValueChangeReason.HandlingError => RestartTestReason.HandlingError,
                ValueChangeReason.FailureRequiresTroubleshooting => RestartTestReason.FailureOfTestsRequiresTroubleShooting,
                ValueChangeReason.WrongConditions => RestartTestReason.WrongConditions,
                ValueChangeReason.BetterValue => RestartTestReason.BetterValue,
                ValueChangeReason.LimitToleranceExceeded => RestartTestReason.LimitToleranceExceeded,
                ValueChangeReason.FunctionControlNotOk => RestartTestReason.FunctionControlNotOk,
                ValueChangeReason.NewTitrationVessel => RestartTestReason.NewTitrationVessel,
                ValueChangeReason.NewEquipment => RestartTestReason.NewEquipment,
                _ => throw new ArgumentException($"Reason '{valueChangeReason}' could not be mapped"),
            };
        }
    }
}
