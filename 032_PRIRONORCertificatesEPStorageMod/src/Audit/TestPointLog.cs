/*
 * Base of each test point log: the load applied plus the indications recorded under it.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Audit;

using PRIRONOR.Certificates.EP.Storage.Models.Common;
using System;
using System.Collections.ObjectModel;

[Serializable]
public class TestPointLog {

    #region Collections

    public Collection<TrackableIndication> Records { get; init; } = new();

    #endregion

    #region Complex Properties

    public TestLoad Load { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// XmlSerializer omits the Records element when no indication was recorded.
    /// </summary>
    public bool ShouldSerializeRecords() {
        return Records.Count > 0;
    }

    #endregion

}
