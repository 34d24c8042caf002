/*
 * Records a screen's name, its option, an optional screen value and the time spent on it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    [DebuggerDisplay("Name: {Name}, Option: {Option}")]
    public class Screen
    {
        public string Name { get; set; }
        public Options Option { get; set; }
        public ScreenValues? ScreenValue { get; set; }

        /// <summary>
        /// Follows XmlSerializer's ShouldSerialize convention: no ScreenValue element is written
        /// while it is null.
        /// </summary>
        public bool ShouldSerializeScreenValue()
        {
            return ScreenValue.HasValue;
        }

        [XmlIgnore()]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TimeSpan TimeSpentSpan { get; set; }
        /// <summary>
        /// XML form of TimeSpentSpan, such as "00:05:30"; reading text that TimeSpan.Parse rejects
        /// throws.
        /// </summary>
        public string TimeSpent
        {
            get { return TimeSpentSpan.ToString(); }
            set { TimeSpentSpan = TimeSpan.Parse(value); }
        }
    }
}
