/*
 * Typed factory contracts that ScreenInstaller registers with AsFactory, so Windsor supplies their
 * implementation. Create arguments reach constructors by parameter name, and Release returns the
 * instance to the container.
 */
using NorreRo.BTR.Screens.Basic.ViewModel;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.BTR.Screens.Basic
{
    public interface IBasicTestPointViewModelFactory
    {
        BasicTestPointViewModel CreateTestPoint(TestPointId pointId);
        void Release(BasicTestPointViewModel point);
    }

    public interface IBasicTestStageIndicationViewModelFactory
    {
        BasicTestStageIndicationViewModel CreateTestPointIndication(RangedNumeric indication, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure uom, TestReadingId id, DeviceId deviceId);
        void Release(BasicTestStageIndicationViewModel point);
    }
}
