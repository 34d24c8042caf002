/*
 * A weight set with certificate data, calibration dates and its items; it inherits EquipNo from
 * WeightSetId, whose XmlInclude lets it serialize there.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

using System;
using System.Collections.ObjectModel;

[Serializable]
public class WeightSet : WeightSetId {

    #region Collections

    public Collection<string> Desc { get; init; } = new();

    public Collection<WeightSetItem> Weights { get; init; } = new();

    #endregion

    #region Simple Properties

    public string CertNo { get; set; }

    /// <summary>
    /// No check here ties IssueDate to CalibDueDate.
    /// </summary>
    public DateTime IssueDate { get; set; }

    public DateTime CalibDueDate { get; set; }

    public string CalibLab { get; set; }

    public int? Order { get; set; }

    public WeightSystem System { get; set; }

    public WeightSetType Type { get; set; }

    public WeightSetClass Class { get; set; }

    public EquipmentTags Tags { get; set; }

    #endregion

}
