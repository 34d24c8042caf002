/*
 * A wizard screen model that can be initialized and disposed. It exposes its notifications with
 * their count and highest severity, reports whether it is valid, and saves asynchronously with a
 * bool result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.ViewModels.Wizard
{
    public interface IWizardViewModel: IInitializable, IDisposable
    {
	    IEnumerable<Notification> Notifications { get; }
	    int NotificationCount { get; }
	    NotificationSeverity NotificationHighestSeverity { get; }
	    bool IsValid { get; }

	    Task<bool> Save(CancellationToken cancellationToken);
    }
}
