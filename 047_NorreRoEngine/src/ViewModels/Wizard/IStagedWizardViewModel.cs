using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.Engine.ViewModels.Wizard
{
    /// <summary>
    /// A wizard step shown once per certificate stage (as found, as left); the workflow sets the
    /// stage before the step initializes.
    /// </summary>
    public interface IStagedWizardViewModel : IWizardViewModel, IStaged<CertificateStage>
    {
    }
}
