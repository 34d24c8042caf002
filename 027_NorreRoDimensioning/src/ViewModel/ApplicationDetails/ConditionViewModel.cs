/*
 * View model for one environmental condition checkbox in the application details form. It carries
 * which condition it is, whether it is checked, and a free-text description used for the Other
 * condition. Translations and the parent's error and message updates are reached through stored
 * delegates. Checking or unchecking revalidates the description, because whether it is required
 * depends on the check state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;

namespace NorreRo.Dimensioning.ViewModel.ApplicationDetails
{
    public partial class ConditionViewModel : BaseValidatingViewModel
    {
        private readonly Func<TranslationDictionary> translations;
        private readonly Action updateParentErrors;
        private readonly Action updateParentMessages;
        private bool isChecked;
        private string otherDescription;


        public static ConditionViewModel CreateConditionViewModel(ApplicationDetailsViewModel parent, ConditionOption environmentCondition, bool isChecked, string otherDescription)
        {
            // The factory also calls AddIsValidListener with the parent, so instances made here
            // are already linked to it.
            var result = new ConditionViewModel(parent, environmentCondition, isChecked, otherDescription);
            result.AddIsValidListener(parent);
            return result;
        }


        /// <summary>
        /// The enum member's name is used as the translation key.
        /// </summary>
        public string EnvironmentalConditionTranslation => Translations[EnvironmentCondition.ToString()];

        public ConditionOption EnvironmentCondition { get; }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                RaisePropertyChanged("IsChecked");
                // The description rule reads IsChecked, so it is revalidated here, and the
                // following notification refreshes the bound field.
                ValidateProperty(() => OtherDescription);
                RaisePropertyChanged("OtherDescription");
            }
        }

        public string OtherDescription
        {
            get { return otherDescription; }
            set
            {
                otherDescription = value;
                RaisePropertyChanged("OtherDescription");
            }
        }

        public Visibility OtherDescriptionFieldVisibility
        {
            get
            {
                // Hidden keeps the field's layout space for every other condition, unlike
                // Collapsed.
                if (EnvironmentCondition == ConditionOption.Other)
                    return Visibility.Visible;
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// The delegate is called on each read, so the current dictionary is returned after a
        /// language change.
        /// </summary>
        public TranslationDictionary Translations => translations();


        public override IEnumerable<Message> GetChildMessages()
        {
            // This is a leaf item and contributes no child messages.
            return Enumerable.Empty<Message>();
        }

        public override void UpdateParentErrors()
        {
            // The parent refresh is delegated to the stored action.
            updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }


        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            // The label depends on the translations, so its binding is refreshed here.
            RaisePropertyChanged("EnvironmentalConditionTranslation");
        }
    }
}
