/*
 * Registers the TestResult pairs NA, Failed, Warning and Passed with the inherited SetMap when a
 * mapper is constructed, so each mapper carries its own table.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Domain.Device;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// Maps the four test results one to one by matching name.
    /// </summary>
    public class TestResultMapper :
             MapBasedEnumMapper<TestResult, Storage.Models.Common.TestResult>
    {
        /// <summary>
        /// Each read of Instance calls the constructor, so no mapper is shared between callers.
        /// </summary>
        public static TestResultMapper Instance => new TestResultMapper();

        public TestResultMapper()
        {
            // Each stored value appears once; a duplicated key would overwrite without error.
            SetMap(new Dictionary<TestResult, Storage.Models.Common.TestResult>
            {
                [TestResult.NA] = Storage.Models.Common.TestResult.NA,
                [TestResult.Failed] = Storage.Models.Common.TestResult.Failed,
                [TestResult.Warning] = Storage.Models.Common.TestResult.Warning,
                [TestResult.Passed] = Storage.Models.Common.TestResult.Passed
            });
        }
    }
}
