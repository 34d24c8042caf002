/*
 * Pairs a decimal Value with any number of formatted renderings of it, each held as a
 * DisplayValueInfo.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    [Serializable]
    public class DecimalDisplay
    {
        public Decimal Value { get; set; }

        public Collection<DisplayValueInfo> Display { get; } = new Collection<DisplayValueInfo>();
    }
}
