/*
 * Pairs four TestSource members with the stored Storage.Models.Common.TestSource, and three of the
 * four take a different stored name.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Domain.Device;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    public class TestSourceMapper :
             MapBasedEnumMapper<TestSource, Storage.Models.Common.TestSource>
    {
        /// <summary>
        /// A new mapper is built on each read.
        /// </summary>
        public static TestSourceMapper Instance => new TestSourceMapper();

        public TestSourceMapper()
        {
            // Place goes to Eccentricity, Rotate to Repeatability and Weigh to Standard; only
            // Unknown keeps its name.
            SetMap(new Dictionary<TestSource, Storage.Models.Common.TestSource>
            {
                [TestSource.Place] = Storage.Models.Common.TestSource.Eccentricity,
                [TestSource.Rotate] = Storage.Models.Common.TestSource.Repeatability,
                [TestSource.Weigh] = Storage.Models.Common.TestSource.Standard,
                [TestSource.Unknown] = Storage.Models.Common.TestSource.Unknown
            });
        }
    }
}
