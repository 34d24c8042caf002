/*
 * Builds the LarsConfig objects for dSens and burette drive tests from their domain candidates.
 * For dSens tests, the identity of the multimeter and resistor box is copied. For burette drive
 * tests, the micrometer's identity is copied and the run option is turned into a numeric stroke
 * length.
 */
namespace PRIRONOR.Certificates.TCC.Application.Extensions
{
    using System;
    using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
    using BuretteDriveDtos = BuretteDriveCalibration.Dtos;
    using BuretteDriveCandidates = Domain.BuretteDriveCalibration.Candidates;
    using DSensCalibration.Dtos;
    using DSensCandidates = Domain.DSensCalibration.Candidates;

    public static class LarsConfigMapExtensions
    {
        /// <summary>
        /// Only the candidate itself is null-checked. A null DigitalMultimeter or ResistorBox
        /// throws NullReferenceException when its fields are read. The equipment number becomes
        /// SerialNumber, and Supplier becomes Manufacturer.
        /// </summary>
        public static DSensLarsConfig ToLarsConfig(this DSensCandidates.DSensLarsConfigCandidate candidate)
        {
            if (candidate == null)
            {
                throw new ArgumentNullException(nameof(candidate));
            }

            return new DSensLarsConfig
                   {
                       TestName = candidate.TestName,
                       SerialNumber = candidate.SerialNumber,
                       DigitalMultimeter = new DigitalMultimeterLarsConfig
                                           {
                                               SerialNumber = candidate.DigitalMultimeter.EquipmentNumber,
                                               ModelType = candidate.DigitalMultimeter.ModelType,
                                               Manufacturer = candidate.DigitalMultimeter.Supplier
                                           },
                       ResistorBox = new ResistorBoxLarsConfig
                                     {
                                         SerialNumber = candidate.ResistorBox.EquipmentNumber
                                     }
                   };
        }

        /// <summary>
        /// The micrometer config carries both the micrometer's equipment number and its adapter
        /// serial number. A null Micrometer throws when those are read.
        /// </summary>
        public static BuretteDriveDtos.BuretteDriveLarsConfig ToLarsConfig(this BuretteDriveCandidates.BuretteDriveLarsConfigCandidate candidate)
        {
            if (candidate == null)
            {
                throw new ArgumentNullException(nameof(candidate));
            }

            return new BuretteDriveDtos.BuretteDriveLarsConfig
                   {
                       TestName = candidate.TestName,
                       SerialNumber = candidate.SerialNumber,
                       Micrometer = new BuretteDriveDtos.MicrometerLarsConfig
                                    {
                                        SerialNumber = candidate.Micrometer.EquipmentNumber,
                                        AdapterSerialNumber = candidate.Micrometer.AdapterSerialNumber
                                    },
                       StrokeLength = GetStrokeLength(candidate.RunOptions)
                   };
        }

        /// <summary>
        /// Only StrokeLength40 and StrokeLength65 map to lengths, taken from
        /// BuretteDriveCalibrationConsts. Any other TestRunOptions value throws
        /// NotImplementedException, so a new run option needs a case here before burette configs
        /// can be built for it.
        /// </summary>
        private static int GetStrokeLength(TestRunOptions runOptions)
        {
            switch (runOptions)
            {
                case TestRunOptions.StrokeLength40:
                    return Domain.BuretteDriveCalibration.BuretteDriveCalibrationConsts.StrokeLength40;
                case TestRunOptions.StrokeLength65:
                    return Domain.BuretteDriveCalibration.BuretteDriveCalibrationConsts.StrokeLength65;

                default:
                    throw new NotImplementedException();
            }
        }
    }
}
