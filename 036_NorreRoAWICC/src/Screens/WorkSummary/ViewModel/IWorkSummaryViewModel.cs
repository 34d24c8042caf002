/*
 * Declares the work-summary wizard screen, which Init sets up for a given certificate stage.
 */
using System;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.AWICC.Screens.WorkSummary.ViewModel
{
    public interface IWorkSummaryViewModel : IWizardViewModel, IInitializable, IDisposable
    {
        void Init(CertificateStage stage);
    }
}
