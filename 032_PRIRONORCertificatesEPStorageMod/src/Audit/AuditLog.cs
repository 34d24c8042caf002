/*
 * Gathers one certificate's audit trail: several repeatability logs and a single eccentricity log
 * and a single linearity-and-sensitivity log for each of the as-found and as-left stages, plus
 * screen time logs.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Audit;

using System;
using System.Collections.ObjectModel;

[Serializable]
public class AuditLog {

    #region Methods

    /// <summary>
    /// Shallow copy: the clone shares every collection and log object, so adding to a clone's
    /// Screens also changes the original.
    /// </summary>
    public AuditLog Clone() => (AuditLog)MemberwiseClone();

    #endregion

    #region Collections

    public Collection<RepeatabilityTestLog> RepeatabilityLogsAsFound { get; init; } = new();
    public Collection<RepeatabilityTestLog> RepeatabilityLogsAsLeft { get; init; } = new();

    public Collection<ScreenTimeLog> Screens { get; init; } = new();

    #endregion

    #region Complex Properties

    public EccentricityTestLog EccentricityLogAsFound { get; set; }
    public EccentricityTestLog EccentricityLogAsLeft { get; set; }

    public LinearityAndSensitivityTestLog LinearityAndSensitivityLogAsFound { get; set; }
    public LinearityAndSensitivityTestLog LinearityAndSensitivityLogAsLeft { get; set; }

    #endregion

    #region Simple Properties

    public string CertificateId { get; set; }

    #endregion

}
