/*
 * Describes one selectable answer of a checklist question, with its id, texts, meaning and
 * business opportunity, written by XmlSerializer mostly as attributes. Only the localized text
 * raises change notifications, through NotifyPropertyBase.
 */
using System;
using System.Security.AccessControl;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DCSR.Models
{
    public enum AnswerMeaning
    {
        None,
        Good,
        Warning,
        Bad,
        Na,
        /// <summary>Answers that mean a part is to be repaired or replaced.</summary>
        Repair,
        Replace,
        // The name the answer styles give Na.
        NotAnswered = Na
    }

    public enum BusinessOpportunity
    {
        None,
        No,
        Yes,
        Conditional
    }

    [Serializable()]
    public class Answer : NotifyPropertyBase
    {
        [XmlAttribute]
        public string AnswerId { get; set; }

        [XmlAttribute]
        public string AnswerText { get; set; }

        private string _localizedAnswerText = string.Empty;
        [XmlAttribute]
        public string LocalizedAnswerText
        {
            get { return _localizedAnswerText; } 
            set
            {
                // Notifies only on a real change, so assigning the same text again raises nothing.
                if(_localizedAnswerText != value)
                {
                    _localizedAnswerText = value;
                    OnPropertyChanged("LocalizedAnswerText");
                }
            }
        }

        /// <summary>
        /// Kept out of XML; Question picks the first answer with this flag when it becomes
        /// disabled.
        /// </summary>
        [XmlIgnore]
        public bool IsDefault { get; set; }
        public AnswerMeaning AnswerMeaning { get; set; }
        public BusinessOpportunity BusinessOpportunity { get; set; }

        public string SelectedUnitOfMeasure { get; set; }

        /// <summary>
        /// Found by XmlSerializer's ShouldSerialize naming rule: the unit element is written only
        /// when it is non-empty.
        /// </summary>
        public bool ShouldSerializeSelectedUnitOfMeasure()
        {
            return !string.IsNullOrEmpty(SelectedUnitOfMeasure);
        }
    }
}
