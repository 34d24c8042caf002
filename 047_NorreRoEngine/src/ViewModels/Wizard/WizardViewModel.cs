using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.ViewModels.Wizard
{
    /// <summary>
    /// A wizard step without fields of its own: it has no notifications and says itself whether
    /// it is valid. Initialize loads the step through Init; Save stores it through Accept.
    /// </summary>
    public abstract class WizardViewModel : ViewModel, IWizardViewModel
    {
        public IEnumerable<Notification> Notifications => Enumerable.Empty<Notification>();

        public int NotificationCount => 0;

        public NotificationSeverity NotificationHighestSeverity => NotificationSeverity.Info;

        public abstract bool IsValid { get; }

        public override Task Initialize(CancellationToken cancellationToken) => Init(cancellationToken);

        public Task<bool> Save(CancellationToken cancellationToken) => Accept(cancellationToken);

        protected abstract Task Init(CancellationToken cancellationToken);

        protected abstract Task<bool> Accept(CancellationToken cancellationToken);
    }
}
