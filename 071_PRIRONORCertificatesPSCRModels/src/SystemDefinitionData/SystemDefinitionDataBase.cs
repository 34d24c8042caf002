/*
 * Abstract root of the per-model system definition records, holding their list of system parts;
 * PSCRCertificate clones this record between its specification and its own SystemDefinitionData.
 */
using Castle.Core;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData
{
    /// <summary>
    /// The XmlInclude entries let the XmlSerializer write and read these subclasses through a
    /// property typed as this base.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(SystemDefinitionData_2300NA))]
    [XmlInclude(typeof(SystemDefinitionData_2800SI))]
    [XmlInclude(typeof(SystemDefinitionData_3000CS))]
    [XmlInclude(typeof(SystemDefinitionData_GPRO500))]
    [XmlInclude(typeof(SystemDefinitionData_GPRO500CUSTOM))]
    public abstract class SystemDefinitionDataBase
    {
        protected SystemDefinitionDataBase()
        {
        }

        /// <summary>
        /// Serialized as a SystemParts element with one SystemPart child per entry; the list starts
        /// empty rather than null.
        /// </summary>
        [DoNotWire]
        [XmlArray(nameof(SystemParts))]
        [XmlArrayItem("SystemPart")]
        public List<SystemPartBase> SystemParts { get; set; } = new List<SystemPartBase>();
    }
}
