using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.BTR.Domain.SpecData
{
    /// <summary>
    /// What a BTR certificate keeps for the next certificate of the same device: the memo, the device location, the
    /// basic test's conditions and points, and the weight sets used.
    /// </summary>
    [Serializable]
    [XmlRoot("BtrSpecData")]
    public class BtrSpecData : SpecificationData
    {
        public const string CurrentVersion = "1.0";

        public override string Version => CurrentVersion;

        /// <summary> Data built for a device (not loaded) is filed under its own device and certificate code. </summary>
        public BtrSpecData() => Specification = new PRIRONOR.Certificates.Common.ArmService.Specification();

        public int DeviceId { get => (int)Specification.DeviceId; set => Specification.DeviceId = value; }
        public string CertificateCode { get => Specification.Certificate; set => Specification.Certificate = value; }
        public string Memo { get; set; }
        public DeviceLocationSpec Location { get; set; }
        public BasicTestSpec BasicTest { get; set; }
        public Collection<WeightSetIdSpec> SelectedWeightSets { get; set; } = new Collection<WeightSetIdSpec>();

        /// <summary> The data is written from the domain, not from a screen, so there is nothing to compare. </summary>
        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }
    }

    [Serializable]
    public class DeviceLocationSpec
    {
        public string Building { get; set; }
        public string Floor { get; set; }
        public string Room { get; set; }
        public string Notes { get; set; }
    }

    [Serializable]
    public class BasicTestSpec
    {
        public TestConditionsSpec TestConditions { get; set; }
        public TestSetupSpec TestSetup { get; set; }
    }

    [Serializable]
    public class TestConditionsSpec
    {
        public bool SkipAsFound { get; set; }
        public bool SkipAsLeft { get; set; }
        public bool MalfunctioningDevice { get; set; }
        public bool AdjustmentsMade { get; set; }
        public bool UsePercentError { get; set; }
    }

    [Serializable]
    public class TestSetupSpec
    {
        public Collection<TestPointSpec> TestPoints { get; set; } = new Collection<TestPointSpec>();
    }

    [Serializable]
    public class TestPointSpec
    {
        public int Position { get; set; }
        public TestLoadSpec TestLoad { get; set; }
    }

    [Serializable]
    public class TestLoadSpec
    {
        public decimal? Load { get; set; }
    }

    [Serializable]
    public class WeightSetIdSpec
    {
        public string EquipNo { get; set; }
    }
}
