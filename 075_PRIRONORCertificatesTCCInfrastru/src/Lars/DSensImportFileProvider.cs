/*
 * Builds the import document for a polarized DSens sensor calibration from a DSensLarsConfig.
 * GetImportFile checks the config and assembles one PdkRoot through the base class factories. From
 * the config it fills the multimeter record's serial number, model and manufacturer, the sensor
 * serial number and the resistor adapter box serial number. The calibration sequence holds three
 * items from CreateCalibrationParametersItem, with polarization values -2000, 0 and 2000.
 */
using System;
using NorreRo.Common.Infrastructure.Titrators.Lars;
using PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using NorreRo.Common.Domain.Titrators.Extensions;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Lars
{
    public sealed class DSensImportFileProvider : CalibrationImportFileProvider<DSensLarsConfig>
    {
        public override PdkRoot GetImportFile(DSensLarsConfig config)
        {
            // The check covers only the top-level config; DigitalMultimeter and ResistorBox are
            // read below without their own check.
            config.ThrowIfNull(nameof(config));

            // Here the sequence is named sequence_calibration_parameters rather than
            // sequence_main_result, and the multimeter's Manufacturer goes into the info field.
            return CreatePdkRoot(
                "LarsPolarizedDSensCalibrationRecord",
                CreateString("method_id", config.TestName),
                CreateString("test_id"),
                CreateEnum(
                    "overall_status",
                    "EAquariusStatus",
                    (int)LarsStatus.aNoTestSelected),
                CreateDateTime("begin_date_time"),
                CreateDateTime("finished_date_time"),
                CreateString("titrator_sw"),
                CreateString("dsens_sw"),
                CreateRecordParameter(
                    "dvm",
                    "LarsDvm",
                    CreateEnum("connection", "EAquariusStatus", (int)LarsStatus.aNoTestSelected),
                    CreateString("snr", config.DigitalMultimeter.SerialNumber),
                    CreateString("model", config.DigitalMultimeter.ModelType),
                    CreateString("info", config.DigitalMultimeter.Manufacturer)),
                CreateRecordParameter(
                    "sensor",
                    "LarsSensor",
                    CreateString("sensor_input"),
                    CreateString("chip_id"),
                    CreateString("snr", config.SerialNumber),
                    CreateString("sensor_typ")),
                CreateString("resistor_adapter_box_snr", config.ResistorBox.SerialNumber),
                CreateSequenceParameter(
                    "sequence_calibration_parameters",
                    CreateCalibrationParametersItem(-2000),
                    CreateCalibrationParametersItem(0),
                    CreateCalibrationParametersItem(2000)));
        }

        /// <summary>
        /// Every item fixes static U polarization mode and 10 replicates, with only
        /// polarizationValue varying between calls. The delay comes from
        /// TimeSpan.FromSeconds(5).TotalMilliseconds, the double 5000, cast to the int 5000.
        /// </summary>
        private Item CreateCalibrationParametersItem(int polarizationValue)
            => CreateItem(
                "LarsSensorCalibrationParameters",
                CreateEnum("test", "EAquariusStatus", 0),
                CreateEnum(
                    "polarization_mode",
                    "ESensorPolarizationMode",
                    (int)LarsSensorPolarizationMode.aStatic_U
                ),
                CreateFloat("polarization_value", polarizationValue),
                CreateInt("number_of_replicates", 10),
                CreateInt("delay", (int)TimeSpan.FromSeconds(5).TotalMilliseconds),
                CreateEmptySequence("measured_values"));
    }
}
