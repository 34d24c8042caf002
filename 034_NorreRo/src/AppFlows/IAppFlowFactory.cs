/*
 * Creates a flow for each startup action: new certificate, resume, or settings.
 */
using NorreRo.Args;

namespace NorreRo.AppFlows
{
  public interface IAppFlowFactory
  {
    IAppFlow NewCertificate(NewCertificateArgs args);
    IAppFlow ResumeCertificate(ResumeCertificateArgs args);
    IAppFlow Settings(SettingsArgs args);
  }
}
