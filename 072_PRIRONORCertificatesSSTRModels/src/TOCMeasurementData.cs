/*
 * Holds the TOC measurement items and comments for a certificate. Items of any
 * TOCMeasurementItemBase type go in one list, written as MeasurementItem elements under a
 * Measurements element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.SSTR.Models
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class TOCMeasurementData
    {
        /// <summary>
        /// DoNotWire keeps the container from injecting this property, and the initializer makes
        /// the list empty rather than null on a new object.
        /// </summary>
        [DoNotWire]
        [XmlArray("Measurements")]
        [XmlArrayItem("MeasurementItem")]
        public List<TOCMeasurementItemBase> Measurements { get; set; } = new List<TOCMeasurementItemBase>();

        [DebuggerHidden]
        string DebuggerDisplay { get { return this.GetDebuggerDisplay(); } }

        public string Comments { get; set; }
    }
}
