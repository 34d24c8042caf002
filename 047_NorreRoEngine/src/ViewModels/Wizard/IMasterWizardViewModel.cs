/*
 * The wizard workspace model. It sets the wizard screen asynchronously with cancellation, exposes
 * a current and a default header model, and accepts header and footer content.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.Engine.ViewModels.Wizard
{
	public interface IMasterWizardViewModel : IWorkspaceModel
	{
		IHeaderModel HeaderModel { get; }
		IHeaderModel DefaultHeaderModel { get; }

		Task SetWizardScreen(WizardScreen wizardScreen, CancellationToken cancellationToken);
        void SetHeaderContent(IInitializable headerContent);
        void SetFooterContent(IInitializable footerContent);
    }
}
