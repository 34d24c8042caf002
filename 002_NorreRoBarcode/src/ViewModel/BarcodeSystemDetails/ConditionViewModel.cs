/*
 * Represents one environmental-condition checkbox row owned by a BarcodeSystemDetailsViewModel.
 * Translations, error updates and message updates are passed to the parent through delegates held
 * in readonly fields. The factory method builds a row and registers the parent as a listener for
 * its validity. Checking or unchecking the row revalidates the free-text description, and only the
 * Other condition shows that text field.
 */
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BarcodeConditionType = NorreRo.Barcode.Model.BarcodeConditionType;

namespace NorreRo.Barcode.ViewModel.BarcodeSystemDetails
{
    public partial class ConditionViewModel : BaseValidatingViewModel
    {
        /// <summary>
        /// Using this factory rather than the constructor alone makes sure the parent is added as
        /// an IsValid listener.
        /// </summary>
        public static ConditionViewModel CreateConditionViewModel(BarcodeSystemDetailsViewModel parent, BarcodeConditionType environmentCondition, bool isChecked, string otherDescription)
        {
            var result = new ConditionViewModel(parent, environmentCondition, isChecked, otherDescription);
            result.AddIsValidListener(parent);
            return result;
        }

        /// <summary>
        /// Held as a function so each read returns the current dictionary rather than a copy taken
        /// at construction.
        /// </summary>
        private readonly Func<TranslationDictionary> translations;
        private readonly Action updateParentErrors;
        private readonly Action updateParentMessages;

        /// <summary>
        /// The key is the enum member's name; for example, Other looks up "Other".
        /// </summary>
        public string EnvironmentalConditionTranslation { get { return Translations[EnvironmentCondition.ToString()]; } }

        public BarcodeConditionType EnvironmentCondition { get; }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            // After the flag changes, OtherDescription is revalidated and re-raised, so its
            // displayed error reflects the new check state.
            set
            {
                isChecked = value;
                RaisePropertyChanged(() => IsChecked);
                ValidateProperty(() => OtherDescription);
                RaisePropertyChanged(() => OtherDescription);
            }
        }

        private string otherDescription;
        public string OtherDescription
        {
            get { return otherDescription; }
            set { otherDescription = value; RaisePropertyChanged(() => OtherDescription); }
        }

        public Visibility OtherDescriptionFieldVisibility
        {
            get
            {
                // Hidden still reserves layout space in WPF, so rows line up whether or not the
                // field shows.
                if (EnvironmentCondition == BarcodeConditionType.Other)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        public TranslationDictionary Translations
        {
            get { return translations(); }
        }

        /// <summary>
        /// A condition row has no child view models, so it contributes no messages of its own.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Forwards to the parent's delegate so the parent recomputes its aggregated errors.
        /// </summary>
        public override void UpdateParentErrors()
        {
            updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }

        /// <summary>
        /// The base handling runs first, then the label is refreshed so it shows text in the new
        /// language.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            RaisePropertyChanged(() => EnvironmentalConditionTranslation);
        }
    }
}
