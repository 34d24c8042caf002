/*
 * Handle for one test that keeps its id plus the setup and execution validators. Each getter reads
 * IsValid at call time, so the result follows the validators' current state rather than a stored
 * value.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Services.Tests
{
    public class TestViewModelState : ITestViewModelState
    {
        private readonly IValidable _setup;
        private readonly IValidable _execution;

        public TestViewModelState(TestId id, IValidable setup, IValidable execution)
        {
            Id = id;
            _setup = setup ?? throw new ArgumentNullException(nameof(setup));
            _execution = execution ?? throw new ArgumentNullException(nameof(execution));
        }

        public TestId Id { get; }

        public bool GetSetupState()
        {
            return _setup.IsValid;
        }

        public bool GetExecutionState()
        {
            return _execution.IsValid;
        }
    }
}
