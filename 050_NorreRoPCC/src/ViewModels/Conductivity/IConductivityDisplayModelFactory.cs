/*
 * Contract for building a conductivity display model for a certificate screen. The caller supplies
 * the IScreenChildFactory and the parent ConductivityVM.
 */
using NorreRo.PCC.ViewModels.Factories;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;

namespace NorreRo.PCC.ViewModels.Conductivity
{
    public interface IConductivityDisplayModelFactory
    {
        IConductivityDisplayModel CreateDisplayModel(IPCCCertificate certificate, string screenName,
            Options showOptions, IScreenChildFactory screenChildFactory, ConductivityVM parentVm);
    }
}
