/*
 * Builds the import document for a coulometric generator calibration from a
 * CoulometerBoardCalibrationLarsConfig. GetImportFile checks the config and assembles one PdkRoot
 * from the base class factories. It hands the coulometer board, multimeter and service tool
 * records, and each calibration step, to private helpers. Config values reach only the test name
 * and the two serial numbers read inside CreateDVMConfiguration and
 * CreateServiceToolConfiguration. Every other field is fixed or created by name alone, and
 * sequence_main_result holds six items that differ only in their generator current mode.
 */
using NorreRo.Common.Infrastructure.Titrators.Lars;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Lars
{
    public sealed class CoulometerBoardImportFileProvider : CalibrationImportFileProvider<CoulometerBoardCalibrationLarsConfig>
    {
        public override PdkRoot GetImportFile(CoulometerBoardCalibrationLarsConfig config)
        {
            // Only the top-level config is checked here; the helpers below read SerialNumber
            // straight from the DigitalMultimeter and GeneratorInterfaceTester objects.
            config.ThrowIfNull(nameof(config));

            // temperature1 and temperature2 are created without values, and titrator is an empty
            // record. The temperature_limit record fixes a range of 20 to 40 with format F1 and
            // unit aCentigrade, while the two readings use aDegrees_Celsius, a different
            // LarsCommonUnit member.
            return CreatePdkRoot(
                "LarsCoulGeneratorCalibrationRecord",
                CreateString("method_id", config.TestName),
                CreateString("test_id"),
                CreateEnum(
                    "overall_status",
                    "EAquariusStatus",
                    (int)LarsStatus.aNoTestSelected),
                CreateDateTime("begin_date_time"),
                CreateDateTime("finished_date_time"),
                CreateCoulometerBoardConfiguration(),
                CreateDVMConfiguration(config.DigitalMultimeter),
                CreateEmptyRecordParameter("titrator"),
                CreateServiceToolConfiguration(config.GeneratorInterfaceTester),
                CreateDecFloat("temperature1"),
                CreateEnum(
                    "temperature1_unit",
                    "ECommonUnit",
                    (int)LarsCommonUnit.aDegrees_Celsius),
                CreateDecFloat("temperature2"),
                CreateEnum(
                    "temperature2_unit",
                    "ECommonUnit",
                    (int)LarsCommonUnit.aDegrees_Celsius),
                CreateRecordParameter(
                    "temperature_limit",
                    "LarsCoulGeneratorTemperatureLimitsRecord",
                    CreateDecFloat("lower_temperature_limit", 20, "F1"),
                    CreateEnum(
                        "lower_temperature_limit_unit",
                        "ECommonUnit",
                        (int)LarsCommonUnit.aCentigrade),
                    CreateDecFloat("upper_temperature_limit", 40, "F1"),
                    CreateEnum(
                        "upper_temperature_limit_unit",
                        "ECommonUnit",
                        (int)LarsCommonUnit.aCentigrade)),
                CreateSequenceParameter(
                    "sequence_main_result",
                    CreateCalibrationParameterItem((int)LarsCoulGeneratorCurrent.aZero),
                    CreateCalibrationParameterItem((int)LarsCoulGeneratorCurrent.aMinus),
                    CreateCalibrationParameterItem((int)LarsCoulGeneratorCurrent.aPlus),
                    CreateCalibrationParameterItem((int)LarsCoulGeneratorCurrent.aGalvanostatic_C1),
                    CreateCalibrationParameterItem((int)LarsCoulGeneratorCurrent.aGalvanostatic_C2),
                    CreateCalibrationParameterItem((int)LarsCoulGeneratorCurrent.aGalvanostatic_C3)));
        }

        /// <summary>
        /// Takes no config, so apart from the connection status, which starts at aNoTestSelected,
        /// every field of coul_board is created by name only.
        /// </summary>
        private Parameter CreateCoulometerBoardConfiguration()
            => CreateRecordParameter(
                "coul_board",
                "LarsCoulBoard",
                CreateEnum("connection", "EAquariusStatus", (int)LarsStatus.aNoTestSelected),
                CreateString("chip_id"),
                CreateString("actor_bus"),
                CreateString("snr"),
                CreateString("board_snr"),
                CreateString("board_rev"),
                CreateString("sw_version"));

        /// <summary>
        /// Only the serial number comes from the multimeter config here; model and info are created
        /// by name only, whereas the DSens provider fills both from its multimeter config.
        /// </summary>
        private Parameter CreateDVMConfiguration(DigitalMultimeterLarsConfig config)
            => CreateRecordParameter(
                "dvm",
                "LarsDvm",
                CreateEnum(
                    "connection",
                    "EAquariusStatus",
                    (int)LarsStatus.aNoTestSelected),
                CreateString("snr", config.SerialNumber),
                CreateString("model"),
                CreateString("info"));

        /// <summary>
        /// Reads the serial number from the generator interface tester config; chip_id and
        /// type_info are created by name only.
        /// </summary>
        private Parameter CreateServiceToolConfiguration(GeneratorInterfaceTesterLarsConfig config)
            => CreateRecordParameter(
                "service_tool",
                "LarsServiceTool",
                CreateEnum(
                    "connection",
                    "EAquariusStatus",
                    (int)LarsStatus.aNoTestSelected),
                CreateString("chip_id"),
                CreateString("snr", config.SerialNumber),
                CreateString("type_info"));

        /// <summary>
        /// Creates one calibration step for a generator current mode given as the int value of a
        /// LarsCoulGeneratorCurrent member and stored under the enum type
        /// ELarsCoulGeneratorCurrent. Each step fixes 10 replicates, delay_time 2000 and interval
        /// 500, leaves break_time unset and starts with an empty measured_values sequence. The six
        /// calls in GetImportFile therefore differ only in currentMode.
        /// </summary>
        private Item CreateCalibrationParameterItem(int currentMode)
            => CreateItem(
                "LarsCoulGeneratorCalibrationParameters",
                CreateEnum("test", "EAquariusStatus", 0),
                CreateEnum("generator_current_mode", "ELarsCoulGeneratorCurrent", currentMode),
                CreateInt("number_of_replicates", 10),
                CreateInt("delay_time", 2000),
                CreateInt("break_time"),
                CreateInt("interval", 500),
                CreateEmptySequence("measured_values")
            );
    }
}
