using System;
using System.CodeDom.Compiler;

namespace NorreRo.Core.LookupFiles
{
    /// <remarks/>
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum AnswerValueMeaningElement
    {

        /// <remarks/>
        Good,

        /// <remarks/>
        Warning,

        /// <remarks/>
        Bad,

        /// <remarks/>
        NA,
    }
}
