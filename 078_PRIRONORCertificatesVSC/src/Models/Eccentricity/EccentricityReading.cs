/*
 * Stores one eccentricity reading with its deviation, its tolerance and an outcome that stays null
 * until one is set.
 */
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.VSC.Models.Eccentricity
{
    public class EccentricityReading
    {
        public NumberDisplay Reading { get; set; }
        public NumberDisplay Deviation { get; set; }
        public NumberDisplay Tolerance { get; set; }
        public IndicationResult? Result { get; set; }
    }
}
