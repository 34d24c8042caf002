/*
 * Holds one answer for editing, copies it from and back to an Answer model, and passes validation
 * updates on to the parent view model. Changing the text or the maximum length raises
 * notifications for the text, the length, IsValid and Messages, so bound views refresh. The
 * constructor stores the parent's error and message update methods as delegates, and the
 * UpdateParentErrors and UpdateParentMessages overrides forward to them. FromModel and ToModel
 * copy every field except MaxLength, which stays as set on this instance.
 */
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.Models;
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.DCSR.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;

namespace NorreRo.Core.ViewModels.Dcsr
{
    public class AnswerViewModel : DcsrElementBaseViewModel
    {
        private BaseValidatingViewModel _parentVM;
        private readonly Action updateParentErrors;
        private readonly Action updateParentMessages;
        private string _localizedAnswerText = string.Empty;

        private string _answerText;
        private Int16? _maxLength;

        public string AnswerId { get; set; }

        public string AnswerText
        {
            get
            {
                return _answerText;
            }
            set
            {
                if (_answerText != value)
                {
                    _answerText = value;
                    // This runs only when the value actually changes, so assigning the same text
                    // raises no notifications.
                    UpdateValidation();
                }
            }
        }

        public string LocalizedAnswerText
        {
            get { return _localizedAnswerText; }
            set
            {
                if (_localizedAnswerText != value)
                {
                    _localizedAnswerText = value;
                    RaisePropertyChanged("LocalizedAnswerText");
                }
            }
        }

        public bool IsDefault { get; set; }

        public AnswerMeaning AnswerMeaning { get; set; }

        public BusinessOpportunity BusinessOpportunity { get; set; }

        public string SelectedUnitOfMeasure { get; set; }

        public Int16? MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                if (_maxLength != value)
                {
                    _maxLength = value;
                    // A limit change also refreshes the text's validity, because the validator
                    // compares the text length against this value.
                    UpdateValidation();
                }
            }
        }

        public override bool IsValid
        {
            get
            {
                // ErrorsCount comes from the base view model, so validity follows whatever errors
                // it has collected.
                return ErrorsCount == 0;
            }
        }

        public AnswerViewModel (BaseValidatingViewModel parentListener)
        {
            _parentVM = parentListener;
            // A null parentListener throws here. The delegates are bound to that parent instance,
            // and the overrides below call straight into it.
            this.updateParentErrors = _parentVM.UpdateParentErrors;
            this.updateParentMessages = _parentVM.UpdateParentMessages;

            AddIsValidListener(_parentVM);
        }

        public void UpdateValidation()
        {
             RaisePropertyChanged("MaxLength");
             RaisePropertyChanged("AnswerText");
             RaisePropertyChanged("IsValid");
             // Messages is not declared in this class, so it must come from the base view model.
             RaisePropertyChanged("Messages");
        }

        public void FromModel(Answer model, TranslationDictionary translations)
        {
            // Translations is assigned before AnswerText, whose setter raises notifications. The
            // validator reads Translations["AnswerTextRange"] for its message, so the dictionary
            // must already be in place.
            Translations = translations;
            AnswerId = model.AnswerId;
            AnswerText = model.AnswerText;
            LocalizedAnswerText = model.LocalizedAnswerText;
            IsDefault = model.IsDefault;
            AnswerMeaning = model.AnswerMeaning;
            BusinessOpportunity = model.BusinessOpportunity;
            SelectedUnitOfMeasure = model.SelectedUnitOfMeasure;
        }

        public static Answer ToModel(AnswerViewModel vm)
        {
            // Returns a new Answer each call, not an object tied to this view model.
            return new Answer()
                                   {
                                       AnswerId = vm.AnswerId,
                                       AnswerText = vm.AnswerText,
                                       LocalizedAnswerText = vm.LocalizedAnswerText,
                                       IsDefault = vm.IsDefault,
                                       AnswerMeaning = vm.AnswerMeaning,
                                       BusinessOpportunity = vm.BusinessOpportunity,
                                       SelectedUnitOfMeasure = vm.SelectedUnitOfMeasure
                                   };
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // An answer has no child view models, so it contributes an empty message list.
            return new List<Message>();
        }

        public override void UpdateParentErrors()
        {
            updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }
    }
}
