/*
 * Registers the Spec, Import, AsFound and Manual pairs for TestSource in the constructor through
 * the inherited SetMap, with one stored value per key.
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
    /// Maps the four test sources one to one by matching name.
    /// </summary>
    public class TestSourceMapper :
             MapBasedEnumMapper<TestSource, Storage.Models.Common.TestSource>
    {
        /// <summary>
        /// Expression-bodied, so every read returns a newly constructed mapper.
        /// </summary>
        public static TestSourceMapper Instance => new TestSourceMapper();

        public TestSourceMapper()
        {
            // A source added to either enum has no pair until it is listed here; a repeated key
            // would silently replace the earlier one.
            SetMap(new Dictionary<TestSource, Storage.Models.Common.TestSource>
            {
                [TestSource.Spec] = Storage.Models.Common.TestSource.Spec,
                [TestSource.Import] = Storage.Models.Common.TestSource.Import,
                [TestSource.AsFound] = Storage.Models.Common.TestSource.AsFound,
                [TestSource.Manual] = Storage.Models.Common.TestSource.Manual
            });
        }
    }
}
