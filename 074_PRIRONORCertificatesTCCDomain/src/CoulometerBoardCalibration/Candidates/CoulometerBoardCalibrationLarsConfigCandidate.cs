namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates
{
    /// <summary>
    /// *[A] Конфигурация лаборатории для точек поверки калибровки платы измерителя количества электричества
    /// </summary>
    public record CoulometerBoardCalibrationLarsConfigCandidate(string TestName,
        DigitalMultimeterLarsConfigCandidate DigitalMultimeter,
        GeneratorInterfaceTesterLarsConfigCandidate GeneratorInterfaceTester);
}
