/*
 * Linearity and sensitivity test log holding many point logs, unlike the eccentricity and
 * repeatability logs, which each hold one.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Audit;

using System.Collections.ObjectModel;

[System.Serializable]
public class LinearityAndSensitivityTestLog : TestLog {

    #region Collections

    public Collection<LinearityAndSensitivityPointLog> PointLogs { get; init; } = new();

    #endregion

}
