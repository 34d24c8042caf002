/*
 * Identifies a weight set by EquipNo only; XmlInclude lets a full WeightSet serialize where this
 * type is declared.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

using System;
using System.Xml.Serialization;

[Serializable]
[XmlInclude(typeof(WeightSet))]
public class WeightSetId {

    #region Simple Properties

    public string EquipNo { get; set; }

    #endregion

}
