/*
 * Per-device test details holding the selected weight sets, the test conditions, remarks and the
 * test itself.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Test
{
    using PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets;
    using System;
    using System.Collections.ObjectModel;

    [Serializable]
    public class TestsDetailsStorage
    {
        /// <summary>
        /// UseCmv is a plain flag, while each TestLoadStorage holds both a Load and a Cmv value.
        /// </summary>
        public Boolean UseCmv { get; set; }

        public Collection<WeightSetStorage> SelectedWeightSets { get; set; } =
            new Collection<WeightSetStorage>();

        public TestConditionsStorage? Conditions { get; set; }

        public string? Remarks { get; set; }

        public BasicTestStorage? Test { get; set; }
    }
}
