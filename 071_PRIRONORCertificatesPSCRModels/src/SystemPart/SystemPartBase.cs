/*
 * Common shape of one system part, holding its name, part number and serial number; the XmlInclude
 * entries let lists typed as this base serialize the listed subclasses.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PSCR.Models.SystemPart
{
    [Serializable]
    [XmlInclude(typeof(SystemPartSCK))]
    [XmlInclude(typeof(SystemPartSCKLocation))]
    [XmlInclude(typeof(SystemPartSW))]
    [XmlInclude(typeof(SystemPartTag))]
    [XmlInclude(typeof(SystemPartTagLocation))]
    public class SystemPartBase
    {
        public SystemPartBase()
        {
        }

        public string Name { get; set; }

        public string PartNumber { get; set; }

        public string SerialNumber { get; set; }
    }
}
