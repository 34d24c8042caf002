/*
 * Binds the single ConfirmNoObject check of a StaticAdditionalTestingProcedure to the UI. Restore
 * fills the nullable field from the model, Save writes it back, and the validator requires it to
 * be non-null.
 */
namespace NorreRo.Dimensioning.ViewModel.AdditionalTestingProcedure
{
    using FluentValidation;

    using NorreRo.Core.ViewModels;

    using PRIRONOR.Certificates.DIM.Models;

    public class StaticAdditionalTestingProcedureViewModel : AdditionalTestingProcedureBaseViewModel
    {
        /// <summary>
        /// Null until the user answers or Restore loads a value.
        /// </summary>
        private PassFailNaOption? confirmNoObject;

        public static StaticAdditionalTestingProcedureViewModel InitializeStaticAdditionalProcedure(
            BaseTestRunViewModel<DimensioningCertificate> baseViewModel,
            AdditionalTestingProcedure testProcedure)
        {
            // The explicit cast makes a mismatched procedure type throw InvalidCastException here
            // rather than later.
            return new StaticAdditionalTestingProcedureViewModel(baseViewModel, (StaticAdditionalTestingProcedure)testProcedure);
        }

        protected StaticAdditionalTestingProcedureViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel, StaticAdditionalTestingProcedure testProcedure)
            : base(baseViewModel, testProcedure)
        {
        }

        public PassFailNaOption? ConfirmNoObject
        {
            get
            {
                return this.confirmNoObject;
            }

            set
            {
                this.confirmNoObject = value;
                this.RaisePropertyChanged(nameof(ConfirmNoObject));
            }
        }

        /// <summary>
        /// Null when the base holds a different procedure type, which would make Restore and Save
        /// throw.
        /// </summary>
        public new StaticAdditionalTestingProcedure TestingProcedure => base.TestingProcedure as StaticAdditionalTestingProcedure;

        public override void Restore()
        {
            base.Restore();

            this.ConfirmNoObject = this.TestingProcedure.ConfirmNoObject;
        }

        public override void Save()
        {
            base.Save();

            // Casting a null ConfirmNoObject throws InvalidOperationException, so this step needs
            // the validator's rule below to have passed.
            this.TestingProcedure.ConfirmNoObject = (PassFailNaOption)this.ConfirmNoObject;
        }
    }

    public class StaticAdditionalTestingProcedureViewModelValidator : AdditionalTestingProcedureViewModelValidator<StaticAdditionalTestingProcedureViewModel>
    {
        public StaticAdditionalTestingProcedureViewModelValidator()
        {
            this.RuleFor(x => x.ConfirmNoObject).NotNull().WithMessage("AllFieldsMustHaveValueValidation");
        }
    }
}
