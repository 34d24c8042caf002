/*
 * Declares the wizard screen for static repeatability, which Init binds to one static test id.
 */
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using System;

namespace NorreRo.AWICC.Screens.StaticTests.Repeatability
{
    public interface IStaticRepeatabilityViewModel : IWizardViewModel, IInitializable, IDisposable
    {
        void Init(StaticTestId testId);
    }
}
