/*
 * Creates a linearity test point view model for a TestPointId and takes it back through Release.
 */
using NorreRo.EP.Screens.Linearity.ViewModel;

using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.EP.Screens.Linearity
{
    public interface ILinearityTestPointViewModelFactory
    {
        LinearityTestPointViewModel CreateTestPoint(TestPointId pointId);
        void Release(LinearityTestPointViewModel point);
    }
}
