using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Integration
{

	/// <summary>
	/// Drives the wizard host: window, header, footer and the current step.
	/// </summary>
	public interface IWizardModelInteractionBroker
	{
		void Close();

		void SetHeaderContent(IInitializable headerContent);
		Task SetHeaderContent(IInitializable headerContent, CancellationToken cancellationToken);

		void SetFooterContent(IInitializable footerContent);

		/// <summary>
		/// The commands are flags, so several buttons can be enabled together, e.g. Prev | Next =
		/// 9.
		/// </summary>
		Task SetWizardStep(IWizardViewModel model, IChangeableString title,
			WorkflowCommands commands, WizardStepMode stepMode = WizardStepMode.Regular,
			string navigationModelName = null, string headerModelName = null,
			CancellationToken cancellationToken = default);

		Task ShowWizard();
	}

	/// <summary>
	/// A single command to run, unlike the WorkflowCommands flag set below.
	/// </summary>
	public enum WorkflowCommand
	{
		None,
		Previous,
		Next,
		Cancel,
		Finish,
		Suspend,
		Abandon,
		Restart,

		/// <summary>
		/// Skips a device test; the test's workflow handles it (it restarts the screen with the
		/// operator's reason).
		/// </summary>
		SkipTest,

		/// <summary>
		/// The name another version gives Abandon for a test (the cancel-test dialog abandons the test).
		/// </summary>
		CancelTest = Abandon
	}

	/// <summary>
	/// Values are powers of two so they can be combined; None (0) enables no command.
	/// </summary>
	[Flags]
	public enum WorkflowCommands
	{
		None = 0,
		Prev = 1,
		Cancel = 2,
		Finish = 4,
		Next = 8,
		Suspend = 16,
		Abandon = 32
	}

	/// <summary>
	/// How a step is hosted: as a regular page or as a dialog.
	/// </summary>
	public enum WizardStepMode
	{
		Regular,
		Dialog
	}

	
}
