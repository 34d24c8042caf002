using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace NorreRo.Core.LookupFiles
{
    /// <remarks/>
    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public enum TestType
    {

        /// <remarks/>
        cSmartCal,

        /// <remarks/>
        SmartCal,
    }
}
