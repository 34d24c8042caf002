/*
 * Wizard step with no content: it is always valid, initialises nothing and accepts at once. The
 * wizard can therefore pass through it without any user input.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.ViewModels.Wizard;

namespace NorreRo.AWICC.Screens.StaticTests.EmptyScreen.ViewModel
{
    public class EmptyViewModel : WizardViewModel
    {
        public override bool IsValid => true;

        protected override Task Init(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }
    }
}
