using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Core.Common;
using NorreRo.Core.Models;

namespace NorreRo.Core.LookupFiles
{
    /// <summary>
    /// Temperature coefficients by resolution, read from LookupFiles\TemperatureCoefficient.xml.
    /// </summary>
    [XmlRoot("TemperatureCoefficients", Namespace = "", IsNullable = false)]
    public class TemperatureCoefficients : LookupFilesDeserilizer<TemperatureCoefficients>
    {
        static TemperatureCoefficients()
        {
            LookupName = "TemperatureCoefficient";
        }

        [XmlElement("TemperatureCoefficient", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<TemperatureCoefficient> Items { get; set; } = new List<TemperatureCoefficient>();

        public static TemperatureCoefficient GetMultiplier(double resolution) => GetMultiplier(resolution, Instance.Items);

        /// <summary>The first row whose bounds hold the resolution; null when none does.</summary>
        public static TemperatureCoefficient GetMultiplier(double resolution, IEnumerable<TemperatureCoefficient> items) =>
            items.FirstOrDefault(x => Match(x.LowerValueSpecified ? x.LowerValue : (double?)null, x.InclusiveLowerValue,
                x.UpperValueSpecified ? x.UpperValue : (double?)null, x.InclusiveUpperValue, resolution));
    }
}
