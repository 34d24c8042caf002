/*
 * Builds the validation errors reported by burette calibration code. Each public factory returns a
 * ValidationError with null as its first argument, a message, and a code string built with nameof.
 * The message identifies the calibration through GetCalibrationIdText and adds the rejected state,
 * type or category where there is one. The factories hold no state and can be called in any order.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration
{
    public static class BuretteCalibrationErrors
    {
        /// <summary>
        /// The message identifies the group only by its id text and includes no counts or values.
        /// </summary>
        public static ValidationError MeasurementsCannotBeEmpty(BuretteMeasurementsGroupId calibrationId)
        {
            return ValidationError.Error(
                null,
                $"Measurements cannot be empty in current calibration {GetCalibrationIdText(calibrationId)}.",
                nameof(MeasurementsCannotBeEmpty));
        }

        /// <summary>
        /// The state is interpolated with the enum's default ToString, so the message shows the
        /// member name, or the bare number if the value is not a defined member.
        /// </summary>
        public static ValidationError CannotSetMeasurementsWithInvalidState(BuretteMeasurementsGroupId calibrationId, LarsActionsState state)
        {
            return ValidationError.Error(
                null,
                $"Cannot set measurements for current calibration {GetCalibrationIdText(calibrationId)}. Invalid state: {state}.",
                nameof(CannotSetMeasurementsWithInvalidState));
        }

        public static ValidationError MeasurementsMustBeSetBeforeMovingToNextState(BuretteMeasurementsGroupId calibrationId)
        {
            return ValidationError.Error(
                null,
                $"Measurements must be set before moving to the next state for current calibration {GetCalibrationIdText(calibrationId)}.",
                nameof(MeasurementsMustBeSetBeforeMovingToNextState));
        }

        /// <summary>
        /// Type and category failures use separate factories, so each message names only the one
        /// value that was rejected.
        /// </summary>
        public static ValidationError CannotSetMeasurementsWithInvalidType(BuretteMeasurementsGroupId calibrationId, BuretteCalibrationType type)
        {
            return ValidationError.Error(
                null,
                $"Cannot set measurements for current calibration {GetCalibrationIdText(calibrationId)}. Invalid type: {type}.",
                nameof(CannotSetMeasurementsWithInvalidType));
        }

        public static ValidationError CannotSetMeasurementsWithInvalidCategory(BuretteMeasurementsGroupId calibrationId, BuretteCalibrationCategory category)
        {
            return ValidationError.Error(
                null,
                $"Cannot set measurements for current calibration {GetCalibrationIdText(calibrationId)}. Invalid category: {category}.",
                nameof(CannotSetMeasurementsWithInvalidCategory));
        }

        public static ValidationError MeasurementsCalculationsRequired(BuretteMeasurementsGroupId calibrationId)
        {
            return ValidationError.Error(
                null,
                $"Calculations are required in current calibration {GetCalibrationIdText(calibrationId)}.",
                nameof(MeasurementsCalculationsRequired));
        }

        public static ValidationError CouldNotRestartCalibration(BuretteMeasurementsGroupId calibrationId)
        {
            return ValidationError.Error(
                null,
                $"Restart was not possible because it was in an incorrect state {GetCalibrationIdText(calibrationId)}.",
                nameof(CouldNotRestartCalibration));
        }

        /// <summary>
        /// The rejected index is not a parameter, so the message states only the lower bound of 1.
        /// </summary>
        public static ValidationError IndexCannotBeLessThanOne(BuretteMeasurementsGroupId calibrationId)
        {
            return ValidationError.Error(
                null,
                $"Cannot create measurement for current calibration {GetCalibrationIdText(calibrationId)}. Measurement index cannot be less than 1.",
                nameof(IndexCannotBeLessThanOne));
        }

        /// <summary>
        /// expectedStates is null-checked through ThrowIfNull before its members are joined with a
        /// comma and a space. For example, expected states A and B render as "Expected state: A,
        /// B.", and an empty array renders as "Expected state: .".
        /// </summary>
        public static ValidationError InvalidLarsState(BuretteMeasurementsGroupId calibrationId, LarsActionsState state, LarsActionsState[] expectedStates)
        {
            return ValidationError.Error(
                null,
                $"Invalid LARS state for current current calibration {GetCalibrationIdText(calibrationId)}. Invalid state: {state}. Expected state: {string.Join(", ", expectedStates.ThrowIfNull(nameof(expectedStates)))}.",
                nameof(InvalidLarsState));
        }

        /// <summary>
        /// Unlike InvalidLarsState, this takes no list of expected states and reports only the
        /// rejected one.
        /// </summary>
        public static ValidationError NotSupportedLarsState(BuretteMeasurementsGroupId calibrationId, LarsActionsState state)
        {
            return ValidationError.Error(
                null,
                $"Lars state {state} is not supported {GetCalibrationIdText(calibrationId)}.",
                nameof(InvalidLarsState));
        }

        public static ValidationError MeasurementsMustBeSetBeforeNextState(BuretteMeasurementsGroupId calibrationId, LarsActionsState currentState)
        {
            return ValidationError.Error(
                null,
                $"Measurements are required to be set in order to move to the next LARS state in calibration {GetCalibrationIdText(calibrationId)}. Current state: {currentState}.",
                nameof(MeasurementsMustBeSetBeforeNextState));
        }

        /// <summary>
        /// This is the only factory without a group id, so its message carries the type alone.
        /// </summary>
        public static ValidationError InvalidCalibrationBuretteType(BuretteCalibrationType type)
        {
            return ValidationError.Error(
                null,
                $"Wrong calibration Burette type: {type}.",
                nameof(InvalidCalibrationBuretteType));
        }

        /// <summary>
        /// Renders the id as "(type: X, category: Y)", where the category is read from the id's
        /// WeightAt. Every factory except InvalidCalibrationBuretteType appends this text.
        /// </summary>
        private static string GetCalibrationIdText(BuretteMeasurementsGroupId calibrationId)
        {
            return $"(type: {calibrationId.Type}, category: {calibrationId.WeightAt})";
        }
    }
}
