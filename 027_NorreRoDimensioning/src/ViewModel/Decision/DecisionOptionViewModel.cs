/*
 * Represents one decision choice on the decision screen. Setting Selected raises the change and
 * runs the callback that the parent passed to the factory, which lets the parent revalidate its
 * own state. The Complete option is enabled only after the parent reports that an as-found test
 * was performed. Errors and messages are not handled here but are passed to the parent through
 * delegates.
 */
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Dimensioning.ViewModel.Decision
{
    public partial class DecisionOptionViewModel : BaseValidatingViewModel
    {
        private readonly Action notifySelectedChanged;
        private readonly Func<TranslationDictionary> translations;
        private readonly Action updateParentErrors;
        private readonly Action updateParentMessages;
        private bool selected;

        public static DecisionOptionViewModel CreateOptionViewModel(DecisionViewModel parent, DecisionOption option, Action notifySelectedChanged)
        {
            var optionViewModel = new DecisionOptionViewModel(parent, option, notifySelectedChanged);
            // Registering the parent makes this option's validity changes reach the decision
            // screen.
            optionViewModel.AddIsValidListener(parent);
            return optionViewModel;
        }

        public bool AnyAsFoundTestPerformed { get; private set; }

        public DecisionOption DecisionOption { get; }

        public string DecisionOptionTranslation => translations()[DecisionOption.ToString()];

        /// <summary>
        /// Every option except Complete is always enabled. Complete needs AnyAsFoundTestPerformed,
        /// which RaiseReadonlyProperties sets.
        /// </summary>
        public bool IsEnabled => DecisionOption != DecisionOption.Complete || AnyAsFoundTestPerformed;

        public bool Selected
        {
            get { return selected; }
            set
            {
                // The callback runs on every assignment, even an unchanged one, so the parent
                // recomputes AnyOptionSelected each time.
                selected = value;
                RaisePropertyChanged("Selected");
                notifySelectedChanged();
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        public override void UpdateParentErrors()
        {
            updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            updateParentMessages();
        }

        public void RaiseReadonlyProperties(bool anyAsFoundTestPerformed)
        {
            // The flag is stored before IsEnabled is raised, so bindings reading IsEnabled see the
            // new value.
            AnyAsFoundTestPerformed = anyAsFoundTestPerformed;
            RaisePropertyChanged("IsEnabled");
            RaisePropertyChanged("DecisionOptionTranslation");
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            RaisePropertyChanged("DecisionOptionTranslation");
        }
    }
}
