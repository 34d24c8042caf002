/*
 * Builds the import file tree for a burette calibration record from a
 * BuretteCalibrationLarsConfig. Only these values come from the config: the method id, the burette
 * serial number, reference flag and volume, the drive serial number, the balance serial number and
 * model, the replicate count and the target volume. Every other parameter gets null, zero, a fixed
 * enum value or the helper's default, and the test point sequence is left empty.
 */
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.Titrators.Lars;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Lars;

public class BuretteImportFileProvider : CalibrationImportFileProvider<BuretteCalibrationLarsConfig>
{
    public override PdkRoot GetImportFile(BuretteCalibrationLarsConfig config)
    {
        // Only config itself is checked here. Burette, BuretteDrive and Balance are dereferenced
        // below, so callers must set them as well.
        config.ThrowIfNull();

        // The burette, drive and balance record parameters and the single main-result item each
        // carry their own module name. The status and unit fields use enum values fixed in code
        // rather than taken from the config.
        return CreatePdkRoot(
            module: "LarsBuretteCalibrationRecord",
            CreateString("method_id", config.TestName),
            CreateString("test_id", null),
            CreateEnum("overall_status", "EAquariusStatus", 0),
            CreateDateTime("begin_date_time"),
            CreateDateTime("finished_date_time"),
            CreateString("titrator_sw", null),
            CreateString("ddrive_sw", null),
            CreateRecordParameter(
                name: "burette",
                module: "LarsBurette",
                CreateEnum("connection", "EAquariusStatus", 0),
                CreateString("chip_id", null),
                CreateString("snr", config.Burette.SerialNumber),
                CreateBoolean("reference_burette", config.Burette.IsReference),
                CreateDecFloat("volume", config.Burette.Volume),
                CreateEnum("volume_unit", "ECommonUnit", 75),
                CreateLong("number_of_ports", 0)
            ),
            CreateRecordParameter(
                name: "ddrive",
                module: "LarsDDrive",
                CreateString("actor_bus", null),
                CreateEnum("connection", "EAquariusStatus", 0),
                CreateString("chip_id", null),
                CreateString("snr", config.BuretteDrive.SerialNumber)
            ),
            CreateRecordParameter(
                name: "balance",
                module: "LarsBalanceInputRecord",
                CreateString("snr", config.Balance.SerialNumber),
                CreateString("info", config.Balance.Model),
                CreateBoolean("connected"),
                CreateEnum("balance_type", "EBalanceType", 0),
                CreateEnum("baud_rate", "EBaudRate", 0),
                CreateEnum("data_bits", "EDataBits", 0),
                CreateEnum("stop_bits", "EStopBits", 0),
                CreateEnum("parity", "EParity", 0),
                CreateEnum("flow_control", "EFlowControl", 0)
            ),
            CreateSequenceParameter(
                name: "sequence_main_result",
                CreateItem(
                    module: "LarsBuretteCalibrationParameters",
                    CreateEnum("test", "EAquariusStatus", 0),
                    CreateBoolean("reset_to_zero"),
                    CreateLong("number_of_replicates", config.NumberOfReplicates),
                    CreateDecFloat("rel_target_volume", config.TargetVolume),
                    CreateEnum("rel_target_volume_unit", "ECommonUnit", 9),
                    CreateEmptySequence("test_point")
                )
            )
        );
    }
}
