/*
 * A wizard command that records a skip of the as-left tests through the mediator and then moves
 * the wizard forward. It can run only when the navigation hub allows a move to the next step.
 */
using System;
using MediatR;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.EP.Application.TestDetails.Commands;

namespace NorreRo.EP.Screens.ProgressSummary.NavigationPanels.Commands
{
    public class SkipAsLeftCommand : Command
    {
        private readonly IWizardNavigationHub _wizardNavigationHub;
        private readonly IMediator _mediator;

        public SkipAsLeftCommand(IWizardNavigationHub wizardNavigator, IMediator mediator)
        {
            _wizardNavigationHub = wizardNavigator ?? throw new ArgumentNullException(nameof(wizardNavigator));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }

        /// <summary>
        /// Enablement follows the hub alone, so the skip can't be sent while forward navigation is
        /// blocked.
        /// </summary>
        protected override bool CanExecute() => _wizardNavigationHub.CanMoveNext();

        protected override void Execute()
        {
            // The call blocks until the skip command finishes, so the skip is recorded before
            // navigation. If Send throws, the original exception comes out and MoveNext is never
            // reached.
            _mediator.Send(new SkipAsLeftTestsCommand()).GetAwaiter().GetResult();
            _wizardNavigationHub.MoveNext();
        }
    }
}
