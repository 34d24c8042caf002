/*
 * Pairs TestTypes None, PreTest, StandardAndVar, Repeatability and Eccentricity with the
 * same-named stored members.
 */
using PRIRONOR.Certificates.Shared.Enums;
using System.Collections.Generic;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// Its base is DictionaryBasedFlagEnumMapper; the pairs still arrive through SetMap in the
    /// constructor.
    /// </summary>
    public class TestTypesMapper:DictionaryBasedFlagEnumMapper<TestTypes, Storage.Models.Common.TestTypes>
    {
        /// <summary>
        /// Each read builds a new mapper.
        /// </summary>
        public static TestTypesMapper Instance => new TestTypesMapper();

        public TestTypesMapper()
        {
            // None is listed explicitly alongside the single members.
            SetMap(new Dictionary<TestTypes, Storage.Models.Common.TestTypes>
            {
                [TestTypes.None] = Storage.Models.Common.TestTypes.None,
                [TestTypes.PreTest] = Storage.Models.Common.TestTypes.PreTest,
                [TestTypes.StandardAndVar] = Storage.Models.Common.TestTypes.StandardAndVar,
                [TestTypes.Repeatability] = Storage.Models.Common.TestTypes.Repeatability,
                [TestTypes.Eccentricity] = Storage.Models.Common.TestTypes.Eccentricity
            });
        }
    }
}
