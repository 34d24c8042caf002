/*
 * Names the device's length, mass, speed and temperature units as plain strings; DeviceInfoDto
 * carries it as UnitsOfMeasures.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo
{
    public class UnitOfMeasuresDto
    {
        #region Public properties

        public string LengthUnitOfMeasure { get; set; }

        public string MassUnitOfMeasure { get; set; }

        public string SpeedUnitOfMeasure { get; set; }

        public string TemperatureUnitOfMeasure { get; set; }

        #endregion Public properties
    }
}
