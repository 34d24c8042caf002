/*
 * Contract with a single method, FailScreen, which takes no arguments.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    public interface IFailingCert
    {
        void FailScreen();
    }
}
