/*
 * Checks the answers to pending questions: each answer must be non-empty, but only while editing
 * is enabled and the pending question has not failed. Four of the answers are also checked only
 * while that question is visible.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using FluentValidation;

namespace NorreRo.CLV.ViewModels
{
    public class PendingQuestionsViewModelValidator : MiraCalBaseValidator<PendingQuestionsViewModel>
    {
        public PendingQuestionsViewModelValidator()
        {
            
            // WithMessage is called in static form on the whole rule chain, so the message applies
            // to the conditioned NotEmpty check. When the question is hidden, an empty value
            // raises no error.
            DefaultValidatorOptions.WithMessage(
                RuleFor(x=>x.PrinterPresent).NotEmpty().When(x=>x.IsPrinterPresentVisible && x.IsEditingEnabled
                && !x.PendingQuestionFailed)
                , "PrinterPresentRequired");

            DefaultValidatorOptions.WithMessage(
                RuleFor(x => x.RegisterTapeSTP6).NotEmpty().When(x => x.IsRegisterTapeSTP6Visible && x.IsEditingEnabled
                && !x.PendingQuestionFailed)
                , "RegisterTapeSTP6Required");

            DefaultValidatorOptions.WithMessage(
                RuleFor(x => x.PrinterValuesSTP6).NotEmpty().When(x => x.IsPrinterValuesSTP6Visible && x.IsEditingEnabled
                && !x.PendingQuestionFailed)
                , "PrinterValuesSTP6Required");

            DefaultValidatorOptions.WithMessage(
                RuleFor(x => x.PrintNewTicket).NotEmpty().When(x => x.IsPrintNewTicketVisible && x.IsEditingEnabled
                && !x.PendingQuestionFailed)
                , "PrintNewTicketRequired");

            // Unlike the rules above, this rule has no visibility flag, so the marking answer is
            // required whenever editing is enabled and the question has not failed.
            DefaultValidatorOptions.WithMessage(
                RuleFor(x => x.MarkingPermanent).NotEmpty().When(x => x.IsEditingEnabled
                && !x.PendingQuestionFailed)
                , "STP3MarkingRequired"); 
            
        }
    }
}
