/*
 * Linearity and sensitivity test point, adding a Tare value and a PointNumber to the inherited
 * load and records.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Audit;

using PRIRONOR.Certificates.EP.Storage.Models.Common;

[System.Serializable]
public class LinearityAndSensitivityPointLog : TestPointLog {

    #region Simple Properties

    public DecimalDisplay Tare { get; set; }
    public int PointNumber { get; set; }

    #endregion

}
