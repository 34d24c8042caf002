/*
 * Eccentricity test point, which adds to TestPointLog whether tare is used.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Audit;

[System.Serializable]
public class EccentricityPointLog : TestPointLog {

    #region Simple Properties

    public bool UseTare { get; set; }

    #endregion

}
