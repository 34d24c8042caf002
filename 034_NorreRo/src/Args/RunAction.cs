/*
 * The three startup actions, one for each IAppFlowFactory method.
 */
namespace NorreRo.Args
{
  public enum RunAction
  {
    NewCertificate,
    ResumeCertificate,
    Settings
  }
}
