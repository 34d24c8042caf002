using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels.InteractionBroker;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Translations;

namespace NorreRo.Engine.ViewModels.Wizard
{
    /// <summary>
    /// A wizard step whose validity and notifications come from its fields and child models.
    /// Initialize loads the step through Init; Save stores it through Accept.
    /// </summary>
    public abstract class HubValidableWizardViewModel : HubValidableModel, IWizardViewModel, IViewInteractive
    {
        protected HubValidableWizardViewModel(ILogger logger, Translation translation = null, Func<ValidationError, bool> resultFilter = null)
            : base(logger, translation, resultFilter)
        {
        }

        /// <summary>The master wizard hands its broker on when it shows the step.</summary>
        public IViewInteractionBroker ViewInteractionBroker { get; set; } = NullViewInteractionBroker.Instance;

        public override Task Initialize(CancellationToken cancellationToken) => Init(cancellationToken);

        public Task<bool> Save(CancellationToken cancellationToken) => Accept(cancellationToken);

        protected abstract Task Init(CancellationToken cancellationToken);

        /// <summary>Stores the step; false keeps the wizard on it.</summary>
        protected abstract Task<bool> Accept(CancellationToken cancellationToken);
    }
}
