/*
 * Pairs four TestResult members one to one with the stored Storage.Models.Common.TestResult; Pass
 * and Fail keep their names.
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
    /// The bare TestResult is the source side.
    /// </summary>
    public class TestResultMapper :
             MapBasedEnumMapper<TestResult, Storage.Models.Common.TestResult>
    {
        /// <summary>
        /// Every read constructs a fresh mapper.
        /// </summary>
        public static TestResultMapper Instance => new TestResultMapper();

        public TestResultMapper()
        {
            // Two pairs change name: Informational is stored as Information, and TestIncomplete as
            // Incomplete.
            SetMap(new Dictionary<TestResult, Storage.Models.Common.TestResult>
            {
                [TestResult.Pass] = Storage.Models.Common.TestResult.Pass,
                [TestResult.Fail] = Storage.Models.Common.TestResult.Fail,
                [TestResult.Informational] = Storage.Models.Common.TestResult.Information,
                [TestResult.TestIncomplete] = Storage.Models.Common.TestResult.Incomplete
            });
        }
    }
}
