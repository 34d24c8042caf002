/*
 * Holds a DCSR question with its possible answers and the answer the user picked. FromModel builds
 * the view models from a Question model and ToModel copies the state back, with each answer view
 * model reporting its validation to the parent view model given at construction. A dependent
 * question is wired to its parent question through ConnectParentToQuestion. It then listens for
 * the parent's AnswerSelected event, enables itself only while the parent's chosen answer ID
 * matches ParentAnswerIdEnablingQuestion, and otherwise falls back to a default answer. The
 * question's validity and messages come from its base checks plus the selected answer.
 */
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DCSR.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Core.ViewModels.Dcsr
{
    /// <summary>
    /// Question model that contains the current answer
    /// </summary>
    [Serializable]
    public class QuestionViewModel : DcsrElementBaseViewModel
    {
        /// <summary>
        /// Creates a question whose answers report their validation to the given parent
        /// </summary>
        /// <param name="parentListener">View model notified about answer validation</param>
        public QuestionViewModel(BaseValidatingViewModel parentListener)
        {
            // This listener is passed to every AnswerViewModel created in FromModel and
            // AssignSelectedAnswer.
            _parentVM = parentListener;
        }

        private BaseValidatingViewModel _parentVM;
        private AnswerViewModel _selectedAnswer;
        private bool _isEnabled = true;
        private string _localizedQuestionText = string.Empty;
        private short? _maxLength;

        /// <summary>
        /// List of possibles answers
        /// </summary>
        public List<AnswerViewModel> Answers { get; set; } = new List<AnswerViewModel>();
        /// <summary>
        /// Collection of units of measure
        /// </summary>
        public List<string> UnitsOfMeasure { get; set; } = new List<string>();
        /// <summary>
        /// The question's ID
        /// </summary>
        public string QuestionId { get; set; }
        public string QuestionText { get; set; }
        
        public string LocalizedQuestionText
        {
            get { return _localizedQuestionText;}
            set
            {
                if (_localizedQuestionText != value)
                {
                    _localizedQuestionText = value;
                    RaisePropertyChanged("LocalizedQuestionText");
                }
            }
        }
        public string Subject { get; set; }
        
        /// <summary>
        /// The answer selected by the user
        /// </summary>
        public AnswerViewModel SelectedAnswer
        {
            get { return _selectedAnswer; }
            // The order matters here. The field is set and announced first, then subscribers get
            // the new answer ID, or null when the selection is cleared. After that the new answer
            // is revalidated and IsValid is raised so bindings re-read it.
            set
            {
                if (_selectedAnswer != value)
                {
                    _selectedAnswer = value;
                    RaisePropertyChanged("SelectedAnswer");
                    AnswerSelected?.Invoke(_selectedAnswer?.AnswerId);
                    if (SelectedAnswer != null)
                    {
                        SelectedAnswer.UpdateValidation();
                    }
                    RaisePropertyChanged("IsValid");
                }
            }
        }
        public string AnswerViewType { get; set; }
        public bool IsFreeTextOportunity { get; set; }
        /// <summary>
        /// Whether the view should show units of measure
        /// </summary>
        public bool ShowUnitsOfMeasure => UnitsOfMeasure != null && UnitsOfMeasure.Count > 0;

        /// <summary>
        /// ID of the parent question
        /// </summary>
        public string ParentQuestionId { get; set; }

        /// <summary>
        /// The specific answer ID from the parent question that enables this question
        /// </summary>
        public string ParentAnswerIdEnablingQuestion { get; set; }

        public bool IsEnabled { get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    RaisePropertyChanged("IsEnabled");
                }
            }
        }

        public short? MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                // Notifies only on a real change, which includes a switch between null and a
                // value.
                if ((int?)_maxLength != (int?)value)
                {
                    _maxLength = value;
                    RaisePropertyChanged("MaxLength");
                }
            }
        }

        /// <summary>
        /// A question with no selected answer counts as valid when the base checks pass. Otherwise
        /// the selected answer decides.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (!base.IsValid)
                    return false;
                if (SelectedAnswer == null)
                    return true;
                return SelectedAnswer.IsValid;
            }
        }

        public event SelectedAnswerIdDelegate AnswerSelected;

        /// <summary>
        /// Example: if ParentAnswerIdEnablingQuestion is "A2" and the parent picks "A2", this
        /// question is enabled. If the parent picks "A1" or clears its answer, the question is
        /// disabled, and the first answer marked IsDefault becomes selected. If no answer is marked
        /// default, the current selection stays.
        /// </summary>
        private void UpdateQuestionStatusByParent(string parentAnswerId)
        {
            if (!string.IsNullOrEmpty(parentAnswerId) && parentAnswerId.Equals(ParentAnswerIdEnablingQuestion))
            {
                IsEnabled = true;
            }
            else
            {
                IsEnabled = false;
                var defaultAnswer = Answers.FirstOrDefault(a => a.IsDefault);
                if (defaultAnswer != null)
                {
                    SelectedAnswer = defaultAnswer;
                }
            }
        }

        /// <summary>
        /// Besides subscribing, this applies the parent's current selection at once, so the enabled
        /// state is correct before the parent ever changes. Call it after FromModel has filled
        /// Answers, because the default answer is looked up there.
        /// </summary>
        public void ConnectParentToQuestion(QuestionViewModel parent)
        {
            parent.AnswerSelected += (id) =>
            {
                UpdateQuestionStatusByParent(id);
            };
            UpdateQuestionStatusByParent(parent.SelectedAnswer?.AnswerId);
        }

        /// <summary>
        /// Update this object from the model
        /// </summary>
        /// <param name="model">Question to copy</param>
        /// <param name="translations">Translations used by the question and its answers</param>
        public void FromModel(Question model, TranslationDictionary translations)
        {
            // Translations are set first because each answer built below is created with
            // this.Translations.
            this.Translations = translations;
            this.QuestionId = model.QuestionId;
            this.QuestionText = model.QuestionText;
            this.LocalizedQuestionText = model.LocalizedQuestionText;
            this.Subject = model.Subject;
            this.AnswerViewType = model.AnswerViewType;
            this.IsFreeTextOportunity = model.IsFreeTextOportunity;
            this.UnitsOfMeasure = model.UnitsOfMeasure;
            this.ParentQuestionId = model.ParentQuestionId;
            this.ParentAnswerIdEnablingQuestion = model.ParentAnswerIdEnablingQuestion;
            this.IsEnabled = model.IsEnabled;
            this.MaxLength = model.MaxLength;

            // Each answer inherits the question's MaxLength. Answers becomes null when the model
            // has no answer list.
            this.Answers = model.Answers?.Select(a =>
            {
                var answer = new AnswerViewModel(_parentVM);
                answer.FromModel(a, this.Translations);
                answer.MaxLength = model.MaxLength;
                return answer;
            }).ToList();
            // Runs after Answers is rebuilt, because a selection with an ID is looked up in the
            // new list.
            AssignSelectedAnswer(model, this.Translations);
        }

        private void AssignSelectedAnswer(Question model, TranslationDictionary translations)
        {
            if (model.SelectedAnswer != null)
            {
                // With an ID, the matching answer from Answers is selected, or null if none
                // matches. Without an ID, a separate answer view model is built that is not part
                // of Answers. When the model has no selected answer, the current selection is left
                // unchanged.
                if (!string.IsNullOrEmpty(model.SelectedAnswer.AnswerId))
                {
                    this.SelectedAnswer = this.Answers.FirstOrDefault(a => a.AnswerId == model.SelectedAnswer.AnswerId);
                }
                else
                {
                    var viewModel = new AnswerViewModel(_parentVM);
                    viewModel.FromModel(model.SelectedAnswer, this.Translations);
                    viewModel.MaxLength = model.MaxLength;
                    this.SelectedAnswer = viewModel;
                }

            }
        }

        /// <summary>
        /// Answers and the selected answer are converted through AnswerViewModel.ToModel. The
        /// UnitsOfMeasure list reference is assigned to the model as is, not copied.
        /// </summary>
        public static Question ToModel(QuestionViewModel vm)
        {
            var result = new Question()
            {
                QuestionId = vm.QuestionId,
                QuestionText = vm.QuestionText,
                LocalizedQuestionText = vm.LocalizedQuestionText,
                Subject = vm.Subject,
                Answers = vm.Answers?.Select(a => AnswerViewModel.ToModel(a)).ToList(),
                SelectedAnswer = vm.SelectedAnswer != null ? AnswerViewModel.ToModel(vm.SelectedAnswer) : null,
                AnswerViewType = vm.AnswerViewType,
                IsFreeTextOportunity = vm.IsFreeTextOportunity,
                UnitsOfMeasure = vm.UnitsOfMeasure,
                ParentQuestionId = vm.ParentQuestionId,
                ParentAnswerIdEnablingQuestion = vm.ParentAnswerIdEnablingQuestion,
                IsEnabled = vm.IsEnabled,
                MaxLength = vm.MaxLength
            };
            return result;
        }

        /// <summary>
        /// Only the selected answer's messages count. Unselected answers contribute nothing, and no
        /// selection gives an empty list.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            if (SelectedAnswer == null)
                return new List<Message>();
            return SelectedAnswer.Messages.ToList();
        }

        /// <summary>
        /// Both update methods recompute this question's own messages instead of forwarding to a
        /// parent.
        /// </summary>
        public override void UpdateParentErrors()
        {
            RefreshMessages();
        }

        public override void UpdateParentMessages()
        {
            RefreshMessages();
        }
    }
}
