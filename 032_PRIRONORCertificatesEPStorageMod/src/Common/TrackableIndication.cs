/*
 * An indication that keeps a Tracking list of historical indications and a ValueChangeReason with
 * a free-text description; Reason defaults to Init.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

using System;
using System.Collections.ObjectModel;

[Serializable]
public class TrackableIndication : Indication {

    #region Collections

    public Collection<HistoricalIndication> Tracking { get; init; } = new();

    #endregion

    #region Simple Properties

    public ValueChangeReason Reason { get; set; }
    public string ReasonDescription { get; set; }

    #endregion
    
}
