/*
 * Creates a test-plan conveyor configuration view model from its DTO and a lane number. Release
 * takes a created view model back.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel.Factories
{
    public interface ITestPlanMatrixViewModelFactory
    {
        TestPlanConveyorConfigurationViewModel CreateTestPlanConveyorConfiguration(TestPlanConveyorConfigurationDto conveyorConfigDto, int laneNumber);
        void Release(TestPlanConveyorConfigurationViewModel laneConfigurationViewModel);
    }
}
