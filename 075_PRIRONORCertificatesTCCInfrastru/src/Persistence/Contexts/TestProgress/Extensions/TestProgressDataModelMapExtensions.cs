using System;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions
{
    /// <summary>
    /// Two-way conversions between domain enums and their persisted counterparts; every pair must
    /// list the same members so a value survives a round trip.
    /// </summary>
    public static class TestProgressDataModelMapExtensions
    {
        public static TestStageDataModel ToDataModel(this TestStage testStage)
        {
            switch (testStage)
            {
                case TestStage.AsFound: return TestStageDataModel.AsFound;
                case TestStage.AsLeft: return TestStageDataModel.AsLeft;
                // Any value without a case, including an undefined cast integer, throws rather
                // than being stored under a default.
                default: throw new ArgumentException($"Invalid test stage: {testStage}");
            }
        }

        public static TestStage FromDataModel(this TestStageDataModel testStage)
        {
            switch (testStage)
            {
                case TestStageDataModel.AsFound: return TestStage.AsFound;
                case TestStageDataModel.AsLeft: return TestStage.AsLeft;
                default: throw new ArgumentException($"Invalid test stage: {testStage}");
            }
        }

        /// <summary>
        /// Adding a member to a domain enum without adding a case here makes writes of that value
        /// fail at runtime.
        /// </summary>
        public static TestStateDataModel ToDataModel(this TestState testState)
        {
            switch (testState)
            {
                case TestState.Failed: return TestStateDataModel.Failed;
                case TestState.OutOfPlan: return TestStateDataModel.OutOfPlan;
                case TestState.Passed: return TestStateDataModel.Passed;
                default: throw new ArgumentException($"Invalid test state: {testState}");
            }
        }

        public static TestState FromDataModel(this TestStateDataModel testState)
        {
            switch (testState)
            {
                case TestStateDataModel.Failed: return TestState.Failed;
                case TestStateDataModel.OutOfPlan: return TestState.OutOfPlan;
                case TestStateDataModel.Passed: return TestState.Passed;
                default: throw new ArgumentException($"Invalid test state: {testState}");
            }
        }

        public static TestRunOptionsDataModel ToDataModel(this TestRunOptions runOptions)
        {
            switch (runOptions)
            {
                case TestRunOptions.Auto: return TestRunOptionsDataModel.Auto;
                case TestRunOptions.FastResults: return TestRunOptionsDataModel.FastResults;
                case TestRunOptions.Manual: return TestRunOptionsDataModel.Manual;
                default: throw new ArgumentException($"Invalid run options: {runOptions}");
            }
        }

        public static TestRunOptions FromDataModel(this TestRunOptionsDataModel runOptions)
        {
            switch (runOptions)
            {
                case TestRunOptionsDataModel.Auto: return TestRunOptions.Auto;
                case TestRunOptionsDataModel.FastResults: return TestRunOptions.FastResults;
                case TestRunOptionsDataModel.Manual: return TestRunOptions.Manual;
                default: throw new ArgumentException($"Invalid run options: {runOptions}");
            }
        }

        /// <summary>
        /// NA is a legitimate result and is mapped like Pass and Fail, not treated as missing.
        /// </summary>
        public static TestResultDataModel ToDataModel(this TestResult testResult)
        {
            switch (testResult)
            {
                case TestResult.Fail: return TestResultDataModel.Fail;
                case TestResult.Pass: return TestResultDataModel.Pass;
                case TestResult.NA: return TestResultDataModel.NA;

                default: throw new ArgumentException($"Invalid test result: {testResult}");
            }
        }

        public static TestResult FromDataModel(this TestResultDataModel testResult)
        {
            switch (testResult)
            {
                case TestResultDataModel.Fail: return TestResult.Fail;
                case TestResultDataModel.Pass: return TestResult.Pass;
                case TestResultDataModel.NA: return TestResult.NA;
                default: throw new ArgumentException($"Invalid test result: {testResult}");
            }
        }
    }
}
