using System;
using System.CodeDom.Compiler;

namespace NorreRo.Core.LookupFiles
{
    /// <remarks/>
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum BusinessOpportunityElement
    {

        /// <remarks/>
        No,

        /// <remarks/>
        Yes,

        /// <remarks/>
        Conditional,
    }

}
