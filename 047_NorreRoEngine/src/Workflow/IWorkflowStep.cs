using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using PRIRONOR.WPF.MVVM;

using NorreRo.Engine.Workflow.Impl;
using NorreRo.Engine.ViewModels.Wizard;

namespace NorreRo.Engine.Workflow
{
    /// <summary>
    /// Defines a step in a workflow, may transition to other steps,
    /// has an <see cref="IWizardViewModel"/> associated.
    /// </summary>
    public interface IWorkflowStep<TState>
    {
        /// <summary>
        /// Runs before the step's screen model is used; marked not null, so a step with nothing to
        /// do still supplies a delegate that returns a completed task.
        /// </summary>
        [NotNull]
        Func<TState, CancellationToken, Task> BeforeStepAction { get; }

        /// <summary>
        /// Counterpart run after the step; also never null, so callers can await it without
        /// checking.
        /// </summary>
        [NotNull]
        Func<TState, CancellationToken, Task> AfterStepAction { get; }

        [NotNull,ItemNotNull]
        IReadOnlyCollection<WorkflowStepTransition<TState>> Transitions { get; }

        /// <summary>
        /// Replaces the set of transitions read back through Transitions; neither the array nor its
        /// items may be null.
        /// </summary>
        void SetTransitions([ItemNotNull,NotNull] params WorkflowStepTransition<TState>[] transitions);

        [NotNull]
        IChangeableString Title { get; }

        /// <summary>
        /// Name of the <see cref="IWizardViewModel"/> to use for this step
        /// </summary>
        /// <value>ViewModel name</value>
        [NotNull]
        string ModelName { get; }

        /// <summary>
        /// Name of the <see cref="IWizardViewModel"/> to use for this step,
        /// of the discovery type <see cref="NorreRo.Engine.Utilities.DiscoveryUsage.CertificateNavigation"/>
        /// </summary>
        /// <value>ViewModel name</value>
        [CanBeNull]
        string NavigationModelName { get; }

        /// <summary>
        /// Name of the <see cref="IWizardViewModel"/> to use for this step,
        /// of the discovery type <see cref="NorreRo.Engine.Utilities.DiscoveryUsage.CertificateHeader"/>
        /// </summary>
        /// <value>ViewModel name</value>
        [CanBeNull]
        string HeaderModelName { get; }

        /// <summary>
        /// The Can flags are settable so a step's allowed actions can be changed after it is built.
        /// </summary>
        bool CanAbandon { get; set;  }

        bool CanFinish { get; set;  }

        bool CanCancel { get; set; }

        bool CanMoveBack { get; set; }

        bool CanSuspend { get; set; }

        /// <summary>
        /// Whether this step can be used as a regular step in the workflow, or
        /// is only accessible as a target of a transition.
        /// </summary>
        /// <remarks>If an entry point exists in the workflow that does not specify which actual step to start at,
        /// it will scan through all the steps of the workflow to look for the one with this flag set</remarks>
        bool TransitionOnly { get; }

        /// <summary>
        /// Read only here, unlike the Can flags, so callers cannot change it through this
        /// interface.
        /// </summary>
        bool IsTransient { get;  }

        /// <summary>
        /// Called by the workflow runner to create an <see cref="IWizardViewModel"/>
        /// </summary>
        /// <returns>A new ViewModel instance.</returns>
        [NotNull]
        IWizardViewModel CreateScreenModel();

        /// <summary>
        /// Called by the workflow runner after ViewModel is done
        /// </summary>
        /// <param name="model">ViewModel instance</param>
        void ReleaseScreenModel([NotNull] IWizardViewModel model);
    }
}
