/*
 * Reads and rewrites the attributes attached to validation errors. It can tell whether an error is
 * flagged as a dialog message and which message region it targets, copy a whole validation state
 * into dialog-flagged errors, and collect resume-invalid screens back from a set of errors.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation;

internal static class WorkflowErrorExtensions
{
	public static bool IsDialogMessage(this ValidationError message)
	{
		var attributes = message.Attributes;
        return attributes?.OfType<MessageType>().Any(x => x == MessageType.Dialog) ?? false;
	}

	public static MessageRegion? FromRegion(this ValidationError message)
	{
		var attributes = message.Attributes;
		return attributes?.OfType<MessageRegion?>().FirstOrDefault();
	}

    public static IValidationState ToDialogMessages(this IValidationState state)
	{
		// Starts from an empty state and re-creates each distinct error with all its fields kept
		// and MessageType.Dialog appended to its attributes, so IsDialogMessage returns true for
		// every error in the result.
		return ValidationStateBuilder.WithErrors(
			ValidationStateBuilder.Zero().Error,
			state.ToErrors().Distinct().Select(
				x => ValidationError.Create(
					 x.PropertyName,
					 x.ErrorMessage,
					 x.ErrorCode,
					 x.AttemptedValue,
					 x.Severity,
					 x.Attributes.Concat(new object[]
					 {
						 (MessageType.Dialog)
					 }).ToArray()
				)));
	}

	public static IEnumerable<(PRIRONOR.WPF.MVVM.IChangeableString, Engine.ViewModels.Wizard.IWizardViewModel)> AsResumeInvalidScreens(
		this IEnumerable<ValidationError> errors)
	{
		return errors.Select(x =>
				x.Attributes?.OfType<AcknowledgeableErrors.ResumeScreenInvalidCollection?>()
					.FirstOrDefault())
			.Where(x => x is not null)
			.SelectMany(x => x!.Screens);
	}
	
}
