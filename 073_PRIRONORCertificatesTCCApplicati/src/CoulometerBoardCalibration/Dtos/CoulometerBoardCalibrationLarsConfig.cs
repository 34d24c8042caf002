/*
 * Names a test and carries the serial numbers of the multimeter and generator interface tester as
 * an ILarsDataConfig record.
 */
using PRIRONOR.Certificates.TCC.Application.Lars;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;

public sealed record CoulometerBoardCalibrationLarsConfig(
    string TestName,
    DigitalMultimeterLarsConfig DigitalMultimeter,
    GeneratorInterfaceTesterLarsConfig GeneratorInterfaceTester
) : ILarsDataConfig;
