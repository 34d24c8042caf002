/*
 * Defines the shared base for the installation-site criteria of each analyzer model and one of its
 * subclasses. The base holds the list of criteria as OptionInfo entries. XmlInclude lets
 * XmlSerializer write and read all five model subclasses through a base-typed reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData
{


    [Serializable]
    [XmlInclude(typeof(InstallationSiteCriteriaData_2300NA))]
    [XmlInclude(typeof(InstallationSiteCriteriaData_2800SI))]
    [XmlInclude(typeof(InstallationSiteCriteriaData_3000CS))]
    [XmlInclude(typeof(InstallationSiteCriteriaData_GPRO500))]
    [XmlInclude(typeof(InstallationSiteCriteriaData_GPRO500CUSTOM))]
    public abstract class InstallationSiteCriteriaDataBase
    {
        /// <summary>
        /// DoNotWire keeps the Castle container from injecting this list. The XML attributes name
        /// the wrapper and item elements. The list starts empty rather than null.
        /// </summary>
        [DoNotWire]
        [XmlArray("SiteCriteria")]
        [XmlArrayItem("SiteCriterion")]
        public List<OptionInfo> SiteCriteria { get; set; } = new List<OptionInfo>();
    }

    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class InstallationSiteCriteriaData_2300NA : InstallationSiteCriteriaDataBase
    {
        public InstallationSiteCriteriaData_2300NA()
        {  }
    
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();
    
        /// <summary>
        /// Free text, left null until set.
        /// </summary>
        public string Comments { get; set; }
    }
}
