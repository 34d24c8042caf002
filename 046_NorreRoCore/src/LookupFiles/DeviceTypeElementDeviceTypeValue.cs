using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace NorreRo.Core.LookupFiles
{
    /// <remarks/>
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [XmlType(AnonymousType = true)]
    public enum DeviceTypeElementDeviceTypeValue
    {

        /// <remarks/>
        StandardIndustrial,

        /// <remarks/>
        Vehicle,

        /// <remarks/>
        OEM,
    }
}
