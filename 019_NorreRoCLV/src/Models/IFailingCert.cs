/*
 * Declares one parameterless method, FailScreen, with no return value.
 */
namespace NorreRo.CLV.Models {
    public interface IFailingCert {
        void FailScreen();
    }
}
