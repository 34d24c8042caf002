/*
 * Eccentricity test log holding one point log under the inherited TestId.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Audit;

[System.Serializable]
public class EccentricityTestLog : TestLog {

    #region Complex Properties

    public EccentricityPointLog PointLog { get; set; }

    #endregion

}
