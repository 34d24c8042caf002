/*
 * Builds the import document for a burette drive piston calibration from a BuretteDriveLarsConfig.
 * GetImportFile checks the config, then nests record, sequence and item parameters into one
 * PdkRoot, using the factory methods of the CalibrationImportFileProvider base class. Five fields
 * come from the config: the test name, the drive and micrometer serial numbers, the micrometer
 * adapter serial number and the stroke length. Every other field gets a fixed value or is created
 * from its name alone.
 */
using NorreRo.Common.Infrastructure.Titrators.Lars;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Lars
{
    public sealed class BuretteDriveImportFileProvider : CalibrationImportFileProvider<BuretteDriveLarsConfig>
    {
        /// <summary>
        /// A new PdkRoot is built on each call. The single item in sequence_main_result fixes 50
        /// replicates and a relative stroke of 10 in percent. stroke_length takes
        /// config.StrokeLength with the format string F1 and unit millimetre, and test_point starts
        /// as an empty sequence.
        /// </summary>
        public override PdkRoot GetImportFile(BuretteDriveLarsConfig config)
        {
            // This check runs before any config property is read, including config.Micrometer
            // further down.
            config.ThrowIfNull(nameof(config));

            // The first argument is the record type name and the rest are its top-level
            // parameters. Status enums are passed as the int value of LarsStatus.aNoTestSelected,
            // because the enum factories take an int.
            return CreatePdkRoot(
                "LarsDDrivePistonCalibrationRecord",
                CreateString("method_id", config.TestName),
                CreateString("test_id"),
                CreateEnum(
                    "overall_status",
                    "EAquariusStatus",
                    (int)LarsStatus.aNoTestSelected),
                CreateDateTime("begin_date_time"),
                CreateDateTime("finished_date_time"),
                CreateString("titrator_sw"),
                CreateString("ddrive_sw"),
                CreateRecordParameter(
                    "ddrive",
                    "LarsDDrive",
                    CreateString("actor_bus"),
                    CreateEnum(
                        "connection",
                        "EAquariusStatus",
                        (int)LarsStatus.aNoTestSelected),
                    CreateString("chip_id"),
                    CreateString("snr", config.SerialNumber)),
                CreateRecordParameter(
                    "micrometer",
                    "LarsMicrometer",
                    CreateEnum(
                        "connection",
                        "EAquariusStatus",
                        (int)LarsStatus.aNoTestSelected),
                    CreateString("snr", config.Micrometer.SerialNumber),
                    CreateString("info")),
                CreateString("micrometer_adapter_snr", config.Micrometer.AdapterSerialNumber),
                CreateSequenceParameter(
                    "sequence_main_result",
                    CreateItem(
                        "LarsDDrivePistonCalibrationParameters",
                        CreateEnum("test", "EAquariusStatus", 0),
                        CreateBoolean("reset_to_zero"),
                        CreateLong("number_of_replicates", 50),
                        CreateDecFloat("relative_stroke", 10),
                        CreateEnum(
                            "relative_stroke_unit",
                            "ECommonUnit",
                            (int)LarsCommonUnit.aPercent),
                        CreateDecFloat("stroke_length", config.StrokeLength, "F1"),
                        CreateEnum(
                            "stroke_length_unit",
                            "ECommonUnit",
                            (int)LarsCommonUnit.aMillimetre),
                        CreateEmptySequence("test_point"))));
        }
    }
}
