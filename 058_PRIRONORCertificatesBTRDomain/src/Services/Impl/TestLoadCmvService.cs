using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services.Impl
{
    /// <summary>
    /// The CMV of a test load built from weights: their conventional mass as the test load factory gives it (in the
    /// device's unit, at the weights' precision); the tare does not change it.
    /// </summary>
    public class TestLoadCmvService : ITestLoadCmvService
    {
        public Numeric? CreateCmv(decimal cmv, Numeric? tare) => Numeric.Create(cmv);
    }
}
