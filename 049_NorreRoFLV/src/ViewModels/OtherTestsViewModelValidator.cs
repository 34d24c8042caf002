/*
 * Defines the FluentValidation rules that check an OtherTestsViewModel. The constructor registers
 * every rule once, and whichever caller validates the model gets each failure with a short
 * identifier string such as MethodFieldRequired as its message. Most pass/fail test fields share
 * one pattern: a required check that applies only while IsEditingEnabled is true, then a check
 * that flags a Fail result and tags it as a warning using the certificates Severity type. Method
 * is required whatever the editing state, and the free-text AdditionalTestPerformed field is only
 * length-checked while editing.
 */
using PRIRONOR.Certificates.FLV.Models;
using FluentValidation;
using NorreRo.Core.Common;
using Severity = PRIRONOR.Certificates.Common.Utils.Severity;

namespace NorreRo.FLV.ViewModels
{
    ///<summary>
    /// OtherTestsViewModelValidator extends <see cref="MiraCalBaseValidator{T}"/> 
    /// and conveniently encapsulates all the validation rules for <see cref="OtherTestsViewModel"/>.
    ///</summary>
    public class OtherTestsViewModelValidator : MiraCalBaseValidator<OtherTestsViewModel>
    {
        /// <summary>
        /// In each chain, When follows only NotEmpty, so under FluentValidation's default it limits
        /// just the required check to editing mode; the Must after it still runs when editing is
        /// off. Must passes for null or any value other than Fail, so an empty field can raise the
        /// required error but never the non-conformity warning too. Example: StabilityOfEquilibrium
        /// set to Fail with editing off yields one failure, StabilityOfEquilibriumFailNonConform,
        /// with CustomState Severity.Warning; the same field left null with editing on yields only
        /// StabilityOfEquilibriumReq, with no custom state.
        /// </summary>
        public OtherTestsViewModelValidator()
        {
            // Complex validations
            RuleFor(x => x.IsFocusValid)
                .Equal(true)
                .When(x => x.IsEditingEnabled)
                .WithMessage("AllFieldsRequireVerification");
            
            // Scale Methods
            RuleFor(x => x.Method)
                .NotEmpty()
                .WithMessage("MethodFieldRequired");

            //  Stability of Equilibrium
            RuleFor(x => x.StabilityOfEquilibrium)
                .NotEmpty()
                .When(x => x.IsEditingEnabled)
                .WithMessage("StabilityOfEquilibriumReq")
                .Must(x => (x == null || x.Value != OptionalPassFail.Fail))
                .WithMessage("StabilityOfEquilibriumFailNonConform")
                .WithState(state => Severity.Warning);
            
            // price computing
            RuleFor(x => x.PriceComputing)
                .NotEmpty()
                .When(x => x.IsEditingEnabled)
                .WithMessage("PriceComputingReq")
                .Must(x => (x == null || x.Value != OptionalPassFail.Fail))
                .WithMessage("PriceComputingFailNonConform")
                .WithState(state => Severity.Warning);
            
            // ticket conformity
            RuleFor(x => x.TicketConformity)
                .NotEmpty()
                .When(x => x.IsEditingEnabled)
                .WithMessage("TicketConformityReq")
                .Must(x => (x == null || x.Value != OptionalPassFail.Fail))
                .WithMessage("TicketConformityFailNonConform")
                .WithState(state => Severity.Warning);

            // print below capacity
            RuleFor(x => x.PrintBelowCapacity)
                .NotEmpty()
                .When(x => x.IsEditingEnabled)
                .WithMessage("PrintBelowCapacityReq")
                .Must(x => (x == null || x.Value != OptionalPassFail.Fail))
                .WithMessage("PrintBelowCapacityFailNonConform")
                .WithState(state => Severity.Warning);

            // cancellation of articles
            RuleFor(x => x.CancellationOfArticles)
                .NotEmpty()
                .When(x => x.IsEditingEnabled)
                .WithMessage("CancellationOfArticlesReq")
                .Must(x => (x == null || x.Value != OptionalPassFail.Fail))
                .WithMessage("CancellationOfArticlesFailNonConform")
                .WithState(state => Severity.Warning);

            // non-weighed articles
            RuleFor(x => x.NonWeighedArticles)
                .NotEmpty()
                .When(x => x.IsEditingEnabled)
                .WithMessage("NonWeighedArticlesReq")
                .Must(x => (x == null || x.Value != OptionalPassFail.Fail))
                .WithMessage("NonWeighedArticlesFailNonConform")
                .WithState(state => Severity.Warning);

            // ticket match
            RuleFor(x => x.TicketMatch)
                .NotEmpty()
                .When(x => x.IsEditingEnabled)
                .WithMessage("TicketMatchReq")
                .Must(x => (x == null || x.Value != OptionalPassFail.Fail))
                .WithMessage("TicketMatchFailNonConform")
                .WithState(state => Severity.Warning);

            // minimum sensitivity
            RuleFor(x => x.MinSensitivity)
                .NotEmpty()
                .When(x => x.IsEditingEnabled)
                .WithMessage("MinSensivitiyReq")
                .Must(x => (x == null || x.Value != OptionalPassFail.Fail))
                .WithMessage("MinSensivitiyFailNonConform")
                .WithState(state => Severity.Warning);

            // discrimination
            RuleFor(x => x.Discrimination)
                .NotEmpty()
                .When(x => x.IsEditingEnabled)
                .WithMessage("DiscriminationReq")
                .Must(x => (x == null || x.Value != OptionalPassFail.Fail))
                .WithMessage("DiscriminationFailNonConform")
                .WithState(state => Severity.Warning);

            // comments
            RuleFor(x => x.AdditionalTestPerformed)
                .Length(0, 500)
                .When(x => x.IsEditingEnabled)
                .WithMessage("AdditionalTestPerformedLen");
        }
    }
}
