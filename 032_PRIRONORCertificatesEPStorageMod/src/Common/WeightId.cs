/*
 * Identifies one weight by equipment number, nominal and number; XmlInclude lets XmlSerializer
 * write WeightReference objects where WeightId is declared.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

using System;
using System.Xml.Serialization;

[Serializable]
[XmlInclude(typeof(WeightReference))]
public class WeightId {

    public string EquipNo { get; set; }

    public decimal Nominal { get; set; }

    public int WeightNo { get; set; }
    
}
