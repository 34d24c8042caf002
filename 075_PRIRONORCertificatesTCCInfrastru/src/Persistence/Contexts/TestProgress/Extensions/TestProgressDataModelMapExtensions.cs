/*
 * Converts four domain enums (test stage, test state, run options and test result) to and from
 * their persistence data-model enums, with one ToDataModel and FromDataModel pair for each. Each
 * conversion is an explicit switch on member names rather than a numeric cast, so the two sides
 * may number their members differently and still map correctly. Any value without a case throws an
 * ArgumentException that names the value. A member added to either enum needs a matching case in
 * both directions, or writing or reading it fails at runtime.
 */
using System;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.TestProgress.Extensions
{
    public static class TestProgressDataModelMapExtensions
    {
        /// <summary>
        /// Only AsFound and AsLeft have cases, so these two stages are all that can be persisted.
        /// </summary>
        public static TestStageDataModel ToDataModel(this TestStage testStage)
        {
            switch (testStage)
            {
                case TestStage.AsFound: return TestStageDataModel.AsFound;
                case TestStage.AsLeft: return TestStageDataModel.AsLeft;
                // Reached by any other value, for example an integer cast to TestStage, which
                // throws with a message such as "Invalid test stage: 7".
                default: throw new ArgumentException($"Invalid test stage: {testStage}");
            }
        }

        /// <summary>
        /// Inverse of the stage mapping above, so a stored stage read back gives the same domain
        /// value it was written from.
        /// </summary>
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
        /// All eight states map one-to-one by name, and the order of cases has no effect.
        /// </summary>
        public static TestStateDataModel ToDataModel(this TestState testState)
        {
            switch (testState)
            {
                case TestState.Locked: return TestStateDataModel.Locked;
                case TestState.Open: return TestStateDataModel.Open;
                case TestState.Finished: return TestStateDataModel.Finished;
                case TestState.InProgress: return TestStateDataModel.InProgress;
                case TestState.PassedAfterFailures: return TestStateDataModel.PassedAfterFailures;
                case TestState.Failed: return TestStateDataModel.Failed;
                case TestState.OutOfPlan: return TestStateDataModel.OutOfPlan;
                case TestState.Passed: return TestStateDataModel.Passed;
                default: throw new ArgumentException($"Invalid test state: {testState}");
            }
        }

        /// <summary>
        /// Case-for-case mirror of the state mapping above; the two switches must list the same
        /// eight members for states to survive a write and read.
        /// </summary>
        public static TestState FromDataModel(this TestStateDataModel testState)
        {
            switch (testState)
            {
                case TestStateDataModel.Locked: return TestState.Locked;
                case TestStateDataModel.Open: return TestState.Open;
                case TestStateDataModel.Finished: return TestState.Finished;
                case TestStateDataModel.InProgress: return TestState.InProgress;
                case TestStateDataModel.PassedAfterFailures: return TestState.PassedAfterFailures;
                case TestStateDataModel.Failed: return TestState.Failed;
                case TestStateDataModel.OutOfPlan: return TestState.OutOfPlan;
                case TestStateDataModel.Passed: return TestState.Passed;
                default: throw new ArgumentException($"Invalid test state: {testState}");
            }
        }

        /// <summary>
        /// Six run options have cases, None included, and an unlisted value falls to the default
        /// case and throws.
        /// </summary>
        public static TestRunOptionsDataModel ToDataModel(this TestRunOptions runOptions)
        {
            switch (runOptions)
            {
                case TestRunOptions.None: return TestRunOptionsDataModel.None;
                case TestRunOptions.StrokeLength40: return TestRunOptionsDataModel.StrokeLength40;
                case TestRunOptions.StrokeLength65: return TestRunOptionsDataModel.StrokeLength65;
                case TestRunOptions.Auto: return TestRunOptionsDataModel.Auto;
                case TestRunOptions.FastResults: return TestRunOptionsDataModel.FastResults;
                case TestRunOptions.Manual: return TestRunOptionsDataModel.Manual;
                default: throw new ArgumentException($"Invalid run options: {runOptions}");
            }
        }

        /// <summary>
        /// Inverse of the run options mapping, used when stored calibrations are read back.
        /// </summary>
        public static TestRunOptions FromDataModel(this TestRunOptionsDataModel runOptions)
        {
            switch (runOptions)
            {
                case TestRunOptionsDataModel.None: return TestRunOptions.None;
                case TestRunOptionsDataModel.StrokeLength40: return TestRunOptions.StrokeLength40;
                case TestRunOptionsDataModel.StrokeLength65: return TestRunOptions.StrokeLength65;
                case TestRunOptionsDataModel.Auto: return TestRunOptions.Auto;
                case TestRunOptionsDataModel.FastResults: return TestRunOptions.FastResults;
                case TestRunOptionsDataModel.Manual: return TestRunOptions.Manual;
                default: throw new ArgumentException($"Invalid run options: {runOptions}");
            }
        }

        /// <summary>
        /// NA maps to its own data-model member, so a test with no result is stored as NA rather
        /// than as Fail or Pass.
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

        /// <summary>
        /// Converts a stored result back to Fail, Pass or NA, and throws on any other stored value.
        /// </summary>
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
