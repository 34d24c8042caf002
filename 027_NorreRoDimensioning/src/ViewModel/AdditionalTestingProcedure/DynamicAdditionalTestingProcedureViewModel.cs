/*
 * Binds three pass/fail/not-applicable checks of a DynamicAdditionalTestingProcedure to the UI.
 * Each check sits in a nullable view-model field, so an unanswered check is null. Restore copies
 * the values in from the model, Save writes them back, and the validator rejects any that are
 * still null. Instances are created through the static factory, which casts the general procedure
 * to the dynamic kind.
 */
namespace NorreRo.Dimensioning.ViewModel.AdditionalTestingProcedure
{
    using FluentValidation;

    using NorreRo.Core.ViewModels;

    using PRIRONOR.Certificates.DIM.Models;

    public class DynamicAdditionalTestingProcedureViewModel : AdditionalTestingProcedureBaseViewModel
    {
        /// <summary>
        /// Null means no option has been chosen yet, and the validator reports it.
        /// </summary>
        private PassFailNaOption? confirmPackageSplitting;

        private PassFailNaOption? confirmSideBySide;

        private PassFailNaOption? sortingOutput;

        public static DynamicAdditionalTestingProcedureViewModel InitializeDynamicAdditionalProcedure(
            BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
            AdditionalTestingProcedure testProcedure)
        {
            // The cast throws InvalidCastException if testProcedure is another
            // AdditionalTestingProcedure subtype, and a null procedure passes through as null.
            return new DynamicAdditionalTestingProcedureViewModel(baseViewModel, (DynamicAdditionalTestingProcedure)testProcedure);
        }

        protected DynamicAdditionalTestingProcedureViewModel(
            BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
            DynamicAdditionalTestingProcedure testProcedure)
            : base(baseViewModel, testProcedure)
        {
        }

        public PassFailNaOption? ConfirmPackageSplitting
        {
            get
            {
                return this.confirmPackageSplitting;
            }

            set
            {
                this.confirmPackageSplitting = value;
                this.RaisePropertyChanged(nameof(ConfirmPackageSplitting));
            }
        }

        public PassFailNaOption? ConfirmSideBySide
        {
            get
            {
                return this.confirmSideBySide;
            }

            set
            {
                this.confirmSideBySide = value;
                this.RaisePropertyChanged(nameof(ConfirmSideBySide));
            }
        }

        public PassFailNaOption? SortingOutput
        {
            get
            {
                return this.sortingOutput;
            }

            set
            {
                this.sortingOutput = value;
                this.RaisePropertyChanged(nameof(SortingOutput));
            }
        }

        /// <summary>
        /// Hides the base property with the narrower type. The as-cast yields null if the base
        /// holds another kind of procedure.
        /// </summary>
        public new DynamicAdditionalTestingProcedure TestingProcedure => base.TestingProcedure as DynamicAdditionalTestingProcedure;

        public override void Restore()
        {
            base.Restore();

            // Each assignment goes through its setter, so the UI is notified of every restored
            // value.
            this.ConfirmPackageSplitting = this.TestingProcedure.ConfirmPackageSplitting;
            this.ConfirmSideBySide = this.TestingProcedure.ConfirmSideBySide;
            this.SortingOutput = this.TestingProcedure.SortingOutput;
        }

        public override void Save()
        {
            base.Save();

            // These casts to non-nullable throw InvalidOperationException if a check is still
            // null, so validation must have passed before Save is called.
            this.TestingProcedure.ConfirmPackageSplitting = (PassFailNaOption)this.ConfirmPackageSplitting;
            this.TestingProcedure.ConfirmSideBySide = (PassFailNaOption)this.ConfirmSideBySide;
            this.TestingProcedure.SortingOutput = (PassFailNaOption)this.SortingOutput;
        }
    }

    public class DynamicAdditionalTestingProcedureViewModelValidator : AdditionalTestingProcedureViewModelValidator<DynamicAdditionalTestingProcedureViewModel>
    {
        public DynamicAdditionalTestingProcedureViewModelValidator()
        {
            // All three checks must be answered, which matches the non-nullable casts in Save.
            this.RuleFor(x => x.ConfirmPackageSplitting).NotNull().WithMessage("AllFieldsMustHaveValueValidation");

            this.RuleFor(x => x.ConfirmSideBySide).NotNull().WithMessage("AllFieldsMustHaveValueValidation");

            this.RuleFor(x => x.SortingOutput).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
        }
    }
}
