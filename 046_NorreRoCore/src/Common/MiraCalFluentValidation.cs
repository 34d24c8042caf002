/*
 * Connects FluentValidation to the view models. Every validator declared here derives from
 * BaseValidator, whose Validate rebuilds the validated view model's message lists from the fresh
 * result and then pushes the change to the parent. The other classes only narrow T to one
 * view-model family and add no rules of their own.
 */
using System.Linq;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.ViewModels;
using FluentValidation;
using FluentValidation.Results;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.Common
{
    public abstract class BaseValidator<T> : AbstractValidator<T>
        where T : BaseValidatingViewModel
    {
        public override ValidationResult Validate(ValidationContext<T> context)
        {
            // The rules run before the old messages are cleared, so while validating they can
            // still see the previous messages.
            var result = base.Validate(context);

			context.InstanceToValidate.ClearValidationMessages();

            if (result.Errors.Count > 0)
            {
                // Each failure is copied into every list whose predicate accepts it; a failure
                // that no predicate accepts appears only in the returned result.
                foreach (var error in result.Errors.Where(ISFS.WPF.Core.ViewModels.BaseViewModel.GetValidationResultErrors))
                {
					context.InstanceToValidate.AddValidationError(error.ErrorMessage);
                }

                foreach (var warning in result.Errors.Where(ISFS.WPF.Core.ViewModels.BaseViewModel.GetValidationResultWarnings))
                {
					context.InstanceToValidate.AddValidationWarning(warning.ErrorMessage);
                }

                foreach (var info in result.Errors.Where(ISFS.WPF.Core.ViewModels.BaseViewModel.GetValidationResultInfos))
                {
					context.InstanceToValidate.AddValidationInfo(info.ErrorMessage);
                }
            }

			// The parent updates run even when there are no failures, so clearing the last message
			// also reaches the parent.
			context.InstanceToValidate.UpdateParentErrors();
			context.InstanceToValidate.UpdateParentMessages();

            return result;
        }

        /// <summary>
        /// The message of a rule: its translation key, which the view model keeps as the message
        /// key (AddValidationError) and the screen shows translated.
        /// </summary>
        protected static string LocalizedMessage(string key) => key;
    }

    public class MiraCalBaseValidator<T> : BaseValidator<T>
        where T : MiraCalBaseViewModel
    {
    }

    public class MiraCalBaseTestValidator<T, TC> : BaseValidator<T>
    where T : BaseTestViewModel<TC>
        where TC : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
    }

    public abstract class MiraCalBaseReadingValidator<T, TP, TC> : BaseValidator<T>
    where T : BaseReadingViewModel<TP, TC>
        where TP : BaseTestViewModel<TC>
        where TC : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
    }

    public class MiraCalBaseEquipmentValidator<T> : BaseValidator<T>
        where T : BaseEquipmentViewModel
    {
    }

    public abstract class MiraCalBaseEquipmentDetailValidator<T> : BaseValidator<T>
        where T : BaseDetailViewModel
    {
    }

    public abstract class MiraCalBaseChildViewModelValidator<T> : BaseValidator<T>
        where T : BaseValidatingViewModel
    {
    }
}
