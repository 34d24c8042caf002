/*
 * Resolves flows in two styles, classic and module, each for new and resumed certificates, plus
 * settings. Module variants also take a CertModuleManifest, and all but settings take the ARM
 * device.
 */
using NorreRo.Args;
using NorreRo.Engine.Modules.Manifest;
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.AppFlows
{
  public interface IFlowResolver
  {
    IAppFlow GetClassicNew(NewCertificateArgs args, Device armDevice);
    IAppFlow GetClassicResume(ResumeCertificateArgs args, Device armDevice);

    IAppFlow GetModuleNew(NewCertificateArgs args, CertModuleManifest moduleManifest, Device armDevice);
    IAppFlow GetModuleResume(ResumeCertificateArgs args, CertModuleManifest moduleManifest, Device armDevice);

    IAppFlow GetSettings();
  }
}
