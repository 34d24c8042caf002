using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates
{
    /// <summary>
    /// *[G] Кандидат на наполнение расчётов для калибровки платы измерителя количества электричества
    /// </summary>
    public record CoulometerBoardCalculationsCandidate(IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSet> ElectricCurrentSets);

    /// <summary>
    /// *[A] Набор результатов измерений силы тока для калибровки платы измерителя количества электричества
    /// </summary>
    public record CoulometerBoardCalibrationDataCandidate(IReadOnlyCollection<CoulometerBoardCalibrationElectricCurrentSetCandidate> ElectricCurrentSets);


    /// <summary>
    /// *[A] Набор результатов измерений силы тока для калибровки платы измерителя количества электричества
    /// </summary>
    public record CoulometerBoardCalibrationElectricCurrentSetCandidate(ElectricCurrentSet ElectricCurrentSet,
        IReadOnlyCollection<CoulometerBoardCalibrationMeasurementCandidate> Values);

    /// <summary>
    /// *[A] Результат измерений для калибровки платы измерителя количества электричества
    /// </summary>
    public record CoulometerBoardCalibrationMeasurementCandidate(long Index, decimal? Value, DateTimeOffset Created);

    /// <summary>
    /// Internal counterpart of CoulometerBoardCalibrationMeasurementCandidate with the same Index
    /// and Created fields, but Value typed as the shared Numeric? instead of decimal?. Because it
    /// is internal, code outside this assembly cannot use it and works only with the public
    /// decimal? form.
    /// </summary>
    internal record CoulometerBoardCalibrationMeasurementInternalCandidate(long Index, Numeric? Value, DateTimeOffset Created);
}
