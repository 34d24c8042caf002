/*
 * Defines the shared base for installation-site environment criteria and its 2300NA subclass. The
 * base holds the criteria as OptionInfo entries. XmlInclude registers the three model subclasses
 * so XmlSerializer can round-trip them through a base-typed reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.InstallationSiteEnvironmentCriteriaData
{

    [Serializable]
    [XmlInclude(typeof(InstallationSiteEnvironmentCriteriaData_2300NA))]
    [XmlInclude(typeof(InstallationSiteEnvironmentCriteriaData_2800SI))]
    [XmlInclude(typeof(InstallationSiteEnvironmentCriteriaData_3000CS))]
    public abstract class InstallationSiteEnvironmentCriteriaDataBase
    {
        /// <summary>
        /// DoNotWire stops the Castle container from injecting this list. The XML attributes fix
        /// the element names. The list starts empty rather than null.
        /// </summary>
        [DoNotWire]
        [XmlArray("SiteEnvironmentCriteria")]
        [XmlArrayItem("SiteEnvironmentCriterion")]
        public List<OptionInfo> SiteEnvironmentCriteria { get; set; } = new List<OptionInfo>();
    }

    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class InstallationSiteEnvironmentCriteriaData_2300NA : InstallationSiteEnvironmentCriteriaDataBase
    {
        public InstallationSiteEnvironmentCriteriaData_2300NA()
        {  }
    
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    
        /// <summary>
        /// Free text, left null until set.
        /// </summary>
        public string Comments { get; set; }
    }
}
