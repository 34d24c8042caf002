/*
 * One checklist question with its answer options, selected answer and enabled state. Setting
 * SelectedAnswer notifies binders and raises AnswerSelected with the answer id; child questions
 * linked through ConnectParentToQuestion listen to that event to enable or disable themselves, so
 * a chain of dependent questions updates in cascade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DCSR.Models
{
    public delegate void SelectedAnswerIdDelegate(string answerId);
    [Serializable()]
    public class Question:NotifyPropertyBase
    {
        [XmlAttribute]
        public string QuestionId { get; set; }

        [XmlAttribute]
        public string QuestionText { get; set; }

        private string _localizedQuestionText = string.Empty;
        [XmlAttribute]
        public string LocalizedQuestionText
        {
            get { return _localizedQuestionText; }
            set
            {
                if (_localizedQuestionText != value)
                {
                    _localizedQuestionText = value;
                    OnPropertyChanged("LocalizedQuestionText");
                }
            }
        }


        [XmlAttribute]
        public string Subject { get; set; }

        /// <summary>
        /// Kept out of XML; only the selected answer is written, as an element.
        /// </summary>
        [XmlIgnore]
        public List<Answer> Answers { get; set; } = new List<Answer>();

        private Answer _selectedAnswer = null;

        public Answer SelectedAnswer
        {
            get { return _selectedAnswer; }
            set
            {
                // Answer defines no equality of its own, so this compares references: a different
                // instance with the same id still counts as a change.
                if (_selectedAnswer != value)
                {
                    _selectedAnswer = value;
                    OnPropertyChanged("SelectedAnswer");

                    // Runs after PropertyChanged and passes null when the selection is cleared,
                    // which disables linked children.
                    AnswerSelected?.Invoke(_selectedAnswer?.AnswerId);
                }
            }
        }

        [XmlIgnore]
        public string AnswerViewType { get; set; }

        [XmlIgnore]
        public List<string> UnitsOfMeasure { get; set; } = new List<string>();

        [XmlAttribute]
        public bool IsFreeTextOportunity { get; set; }

        /// <summary>
        /// XmlSerializer writes the attribute only when it is true.
        /// </summary>
        public bool ShouldSerializeIsFreeTextOportunity()
        {
            return IsFreeTextOportunity;
        }

        [XmlIgnore]
        public bool ShowUnitsOfMeasure => UnitsOfMeasure != null && UnitsOfMeasure.Count > 0;

        [XmlIgnore]
        public string ParentQuestionId { get; set; }

        [XmlIgnore]
        public string ParentAnswerIdEnablingQuestion { get; set; }

        public event SelectedAnswerIdDelegate AnswerSelected;

        private bool _isEnabled = true;
        [XmlIgnore]
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        [XmlIgnore]
        public Int16? MaxLength { get; set; }

        private void UpdateQuestionStatusByParent(string parentAnswerId)
        {
            // Example: with ParentAnswerIdEnablingQuestion "A2", a parent answer of "A2" enables
            // this question; "A1", empty or null disables it and reselects the first default
            // answer, which in turn notifies its own children.
            if (!string.IsNullOrEmpty(parentAnswerId) && parentAnswerId.Equals(ParentAnswerIdEnablingQuestion))
            {
                IsEnabled = true;
            }
            else
            {
                IsEnabled = false;
                var defaultAnswer = Answers.FirstOrDefault(a => a.IsDefault);
                if (defaultAnswer != null) SelectedAnswer = defaultAnswer;
            }
        }

        public void ConnectParentToQuestion(Question parent)
        {
            // The current parent answer is applied at once, so the state is right before any later
            // selection.
            parent.AnswerSelected += (id) => UpdateQuestionStatusByParent(id);
            UpdateQuestionStatusByParent(parent.SelectedAnswer?.AnswerId);
        }
    }
}
