/*
 * Holds at most one test state: registering replaces any earlier state, unregistering clears it,
 * and the getter returns null before any registration or after clearing.
 */
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Services.Tests
{
    public class TestViewModelStateFactory : ITestViewModelStateFactory
    {
        private ITestViewModelState _state;

        public void RegisterViewModelState(TestId id, IValidable setup, IValidable execution)
        {
            // A null setup or execution makes the constructor throw before the assignment, leaving
            // the previous state in place.
            _state = new TestViewModelState(id, setup, execution);
        }

        public ITestViewModelState GeTestViewModelState()
        {
            return _state;
        }

        public void UnregisterViewModelState()
        {
            _state = null;
        }
    }
}
