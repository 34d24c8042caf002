/*
 * Common base for every instrument's system definition, holding the shared comments and test date.
 * Its XmlInclude list lets XmlSerializer write and read the six derived types through a
 * SystemDefinitionBase property.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.SSTR.Models
{
    [Serializable]
    [XmlInclude(typeof(SystemDefinition4000TOC))]
    [XmlInclude(typeof(SystemDefinition4000TOCe))]
    [XmlInclude(typeof(SystemDefinition5000TOCe))]
    [XmlInclude(typeof(SystemDefinition450TOC))]
    [XmlInclude(typeof(SystemDefinition5000TOCi))]
    [XmlInclude(typeof(SystemDefinition6000TOCi))]
    public abstract class SystemDefinitionBase
    {
        public string Comments { get; set; }

        /// <summary>
        /// Nullable, so no test date is stored until one is set.
        /// </summary>
        public DateTime? DateOfTest { get; set; }
    }
}
