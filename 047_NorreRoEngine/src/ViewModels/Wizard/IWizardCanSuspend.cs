/*
 * Reports whether a wizard step allows suspending.
 */
namespace NorreRo.Engine.ViewModels.Wizard
{
    public interface IWizardCanSuspend
    {
	    bool CanSuspend { get; }
    }
}
