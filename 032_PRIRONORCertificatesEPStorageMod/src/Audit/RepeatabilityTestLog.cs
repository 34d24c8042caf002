/*
 * Repeatability test log holding one point log; AuditLog keeps several of these per stage.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Audit;

[System.Serializable]
public class RepeatabilityTestLog : TestLog {

    #region Complex Properties

    public RepeatabilityPointLog PointLog { get; set; }

    #endregion

}
