/*
 * Adds gram values and a unit to a WeightId; nothing here converts Nominal to NominalInGrams, and
 * CmvInGrams may be null.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

using System;
using System.Xml.Serialization;
using static System.Net.Mime.MediaTypeNames;

[Serializable]
[XmlInclude(typeof(WeightSetItem))]
public class WeightReference : WeightId {

    public decimal NominalInGrams { get; set; }

    public decimal? CmvInGrams { get; set; }

    public MassUnitOfMeasure UoM { get; set; }

}
