/*
 * Base view model for an additional testing procedure step in a dimensioning certificate run. It
 * holds the procedure model, a nullable pass/fail/n-a answer for confirming multiple box readings,
 * and a translated list of the options to choose from. Restore copies the model's answer into the
 * property, and Save writes it back. The generic validator requires the answer to be set. A static
 * factory picks the concrete subclass from the procedure's runtime type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using PassFailNaOption = PRIRONOR.Certificates.DIM.Models.PassFailNaOption;

namespace NorreRo.Dimensioning.ViewModel.AdditionalTestingProcedure
{
    using AdditionalTestingProcedure = PRIRONOR.Certificates.DIM.Models.AdditionalTestingProcedure;

    public abstract class AdditionalTestingProcedureBaseViewModel : DimensioningBaseTestViewModel
    {
        private PassFailNaOption? confirmMultipleBoxReadings;


        protected AdditionalTestingProcedureBaseViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel, AdditionalTestingProcedure testProcedure)
            : base(baseViewModel, 1, DimensioningTest.AdditionalProcedures.ToString())
        {
            TestingProcedure = testProcedure;
            // Each enum value's string entry becomes one list item: the key is cast back to
            // PassFailNaOption and the value becomes its label, which TranslationsUpdated later
            // relabels.
            PassFailOptions =
                new ObservableCollection<EnumListItem<PassFailNaOption>>
                    (PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(PassFailNaOption)).Select(x => new EnumListItem<PassFailNaOption>((PassFailNaOption)x.Key, x.Value)));
        }


        public static AdditionalTestingProcedureBaseViewModel InitializeAdditionalProcedure(BaseTestRunViewModel<DimensioningCertificate> baseViewModel, AdditionalTestingProcedure testProcedure)
        {
            // Any procedure that is not a StaticAdditionalTestingProcedure, null included, goes to
            // the dynamic view model factory.
            return testProcedure is StaticAdditionalTestingProcedure
                ? StaticAdditionalTestingProcedureViewModel.InitializeStaticAdditionalProcedure(baseViewModel, testProcedure)
                : DynamicAdditionalTestingProcedureViewModel.InitializeDynamicAdditionalProcedure(baseViewModel, testProcedure);
        }


        /// <summary>
        /// A new empty list is returned on every access, because this step has no child view models
        /// to validate.
        /// </summary>
        public override List<BaseValidatingViewModel> Children => new List<BaseValidatingViewModel>();

        public PassFailNaOption? ConfirmMultipleBoxReadings
        {
            get { return confirmMultipleBoxReadings; }
            set
            {
                confirmMultipleBoxReadings = value;
                RaisePropertyChanged("ConfirmMultipleBoxReadings");
            }
        }

        public ObservableCollection<EnumListItem<PassFailNaOption>> PassFailOptions { get; set; }
        public AdditionalTestingProcedure TestingProcedure { get; }


        public override void Restore()
        {
            base.Restore();

            // Assigning through the property setter raises a change notification, so a bound view
            // shows the stored answer.
            ConfirmMultipleBoxReadings = TestingProcedure.ConfirmMultipleBoxReading;
        }

        public override void Save()
        {
            // Value throws InvalidOperationException when no option is selected, so Save relies on
            // the NotNull rule having passed first.
            TestingProcedure.ConfirmMultipleBoxReading = ConfirmMultipleBoxReadings.Value;
        }

        protected override void TranslationsUpdated(object sender, System.EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            // The option labels are translated in place after the base class has handled the new
            // translations.
            PassFailOptions.UpdateEnumListTranslations(Translations);
        }
    }

    public abstract class AdditionalTestingProcedureViewModelValidator<T> : DimensioningBaseTestValidator<T>
        where T : AdditionalTestingProcedureBaseViewModel
    {
        public AdditionalTestingProcedureViewModelValidator()
        {
            // The message is a translation key, not display text.
            RuleFor(x => x.ConfirmMultipleBoxReadings)
                .NotNull()
                .WithMessage("AllFieldsMustHaveValueValidation");
        }
    }
}
