/*
 * Translates the domain burette calibration enums to their storage counterparts, member by member
 * by name, so the stored form never relies on the domain's numeric values. Each conversion is a
 * switch whose discard arm throws ArgumentException naming the unmatched value. Adding a member on
 * either side without a matching arm therefore fails at runtime instead of storing or reading a
 * wrong value. Category and type convert in both directions, while the action state in this class
 * converts only towards storage.
 */
using System;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration.Enums;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Extenions
{
    public static class BuretteCalibrationExtensions
    {
        /// <summary>
        /// Maps the three weight checkpoints one to one. Any other value, for example an undefined
        /// cast such as (BuretteCalibrationCategory)99, reaches the discard arm and throws.
        /// </summary>
        public static BuretteCalibrationCategoryDataModel ToDataModel(this BuretteCalibrationCategory value)
        {
            return value switch
            {
                BuretteCalibrationCategory.WeightAt10 => BuretteCalibrationCategoryDataModel.WeightAt10,
                BuretteCalibrationCategory.WeightAt50 => BuretteCalibrationCategoryDataModel.WeightAt50,
                BuretteCalibrationCategory.WeightAt100 => BuretteCalibrationCategoryDataModel.WeightAt100,
                _ => throw new ArgumentException($"Invalid burette calibration category: {value}")
            };
        }
        
        /// <summary>
        /// Only the reference and series burettes map; any other value throws.
        /// </summary>
        public static BuretteCalibrationTypeDataModel ToDataModel(this BuretteCalibrationType value)
        {
            return value switch
            {
                BuretteCalibrationType.RefBurette => BuretteCalibrationTypeDataModel.RefBurette,
                BuretteCalibrationType.SeriesBurette => BuretteCalibrationTypeDataModel.SeriesBurette,
                _ => throw new ArgumentException($"Invalid burette calibration type: {value}")
            };
        }

        /// <summary>
        /// Inverse of the category ToDataModel. A stored value outside the three checkpoints throws
        /// rather than falling back to a default, so bad data shows up when it is read.
        /// </summary>
        public static BuretteCalibrationCategory FromDataModel(this BuretteCalibrationCategoryDataModel value)
        {
            return value switch
            {
                BuretteCalibrationCategoryDataModel.WeightAt10 => BuretteCalibrationCategory.WeightAt10,
                BuretteCalibrationCategoryDataModel.WeightAt50 => BuretteCalibrationCategory.WeightAt50,
                BuretteCalibrationCategoryDataModel.WeightAt100 => BuretteCalibrationCategory.WeightAt100,
                _ => throw new ArgumentException($"Invalid burette calibration category: {value}")
            };
        }

        /// <summary>
        /// Inverse of the type ToDataModel. Only the reference and series burettes come back; any
        /// other stored value throws.
        /// </summary>
        public static BuretteCalibrationType FromDataModel(this BuretteCalibrationTypeDataModel value)
        {
            return value switch
            {
                BuretteCalibrationTypeDataModel.RefBurette => BuretteCalibrationType.RefBurette,
                BuretteCalibrationTypeDataModel.SeriesBurette => BuretteCalibrationType.SeriesBurette,
                _ => throw new ArgumentException($"Invalid burette calibration type: {value}")
            };
        }

        /// <summary>
        /// Maps all five action states by name, from the domain LarsActionsState to the storage
        /// LarsActionStateDataModel. The write mapper uses it for each measurement group's State.
        /// </summary>
        public static LarsActionStateDataModel ToDataModel(this LarsActionsState value)
        {
            return value switch
            {
                LarsActionsState.NotReadyForSendConfig => LarsActionStateDataModel.NotReadyForSendConfig,
                LarsActionsState.ReadyForSendConfig => LarsActionStateDataModel.ReadyForSendConfig,
                LarsActionsState.ReadyForGetResults => LarsActionStateDataModel.ReadyForGetResults,
                LarsActionsState.Succeeded => LarsActionStateDataModel.Succeeded,
                LarsActionsState.Failed => LarsActionStateDataModel.Failed,
                _ => throw new ArgumentException($"Invalid lars action state: {value}")
            };
        }
    }
}
