/*
 * A wizard step with no input or checks of its own: it always reports itself valid, finishes
 * initialization with an already completed task and accepts with true.
 */
using NorreRo.Engine.ViewModels.Wizard;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.Utils.ViewModel
{
    public sealed class StageSwitchViewModel : WizardViewModel
    {
        public override bool IsValid => true;

        protected override Task Init(System.Threading.CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected override Task<bool> Accept(System.Threading.CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }
    }
}
