/*
 * Builds a validation error that carries the wizard screens found invalid on resume as a typed
 * attribute, alongside the Wizard message region, so that other code can later pull those screens
 * back out of the error.
 */
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.AWICC.Workflow.AcknowledgeableValidation;

internal static class AcknowledgeableErrors
{
	public const string ResumeScreensInvalidErrorCode = "ResumeScreensInvalid";

	public static ValidationError ResumeScreensInvalid(IReadOnlyCollection<(IChangeableString, IWizardViewModel)> screens)
	{
		var errId = new AcknowledgeableErrors.ResumeScreenInvalidCollection(screens);
		return ValidationError.Create(null, null,
			ResumeScreensInvalidErrorCode, null, ErrorSeverity.Error, errId, MessageRegion.Wizard);
	}

	internal record ResumeScreenInvalidCollection(IEnumerable<(IChangeableString, IWizardViewModel)> Screens)
	{
		public override string ToString()
		{
			// Renders one screen title per line from each pair's changeable string and leaves out
			// the view models.
			return string.Join(Environment.NewLine, Screens.Select(x => x.Item1));
		}
	}
}
