using System;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Services
{
    /// <summary>Calculates when a titrator is next due for certification.</summary>
    public interface INextCertificationDateCalculator : NorreRo.Common.Domain.Titrators.Abstractions.IService
    {
        DateTimeOffset CalculateNextCertificationDate(DateTimeOffset performedCalibrationDate);
    }
}
