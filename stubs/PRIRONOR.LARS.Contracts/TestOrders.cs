// Stand-in for the PRIRONOR.LARS.Contracts library, not served by any registry: the test order
// files exchanged with a connected device, with the fields the program maps and reads.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC
{
    public class TestOrder
    {
        public AWITestOrderResponse AWITestOrderResponse { get; set; }
    }

    public class AWITestOrderResponse
    {
        public string CertificateID { get; set; }
        public string DeviceManufacturer { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceSerialNo { get; set; }
        public int OrderNo { get; set; }
        public Test Test { get; set; }
    }

    public class Test
    {
        public string TestType { get; set; }
        public string TestTypeDescription { get; set; }
        public int TestExecutionOrder { get; set; }
        public DateTime TestBeginTS { get; set; }
        public DateTime TestEndTS { get; set; }
        public int LaneNo { get; set; }
        public int ConveyorNo { get; set; }
        public string ConveyorMode { get; set; }
        public string ConveyorSpeed { get; set; }
        public string FrontOfPlatter { get; set; }
        public string Band { get; set; }
        public Collection<TargetLoad> TestLoadSetup { get; set; }
        public Collection<string> AuditReasonCodes { get; set; }
        public TestExecution TestExecution { get; set; }
    }

    public class TestExecution
    {
        public Collection<WeighingIndicationRecord> WeighingIndicationRecords { get; set; }
    }

    public class TargetLoad
    {
        public int Number { get; set; }
        public string TestLoadType { get; set; }
        public Collection<TestLoad> TestLoads { get; set; }
    }

    /// <summary>A test load of an order; the weights are the device's texts.</summary>
    public class TestLoad
    {
        public string TestLoadID { get; set; }
        public string TestLoadDescription { get; set; }
        public string TestLoadUnitOfMeasure { get; set; }
        public string TestLoadGrossNominalWeight { get; set; }
        public string TestLoadNetNominalWeight { get; set; }
        public string TestLoadReferenceWeight { get; set; }
    }

    public class WeighingIndicationRecord
    {
        public int Number { get; set; }
        public decimal Indication { get; set; }
        public DateTime IndicationTS { get; set; }
        public bool IsAuditRecord { get; set; }
        public string AuditCode { get; set; }
    }
}

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC
{
    /// <summary>
    /// Root of a titrator calibration file: records of typed, named parameters, where a sequence
    /// parameter holds items that each carry a nested record.
    /// </summary>
    [XmlRoot("PdkRoot")]
    public class PdkRoot
    {
        public Resources Resources { get; set; }
    }

    public class Resources
    {
        [XmlElement("Record")]
        public List<Record> Records { get; set; } = new List<Record>();
    }

    public class Record
    {
        [XmlAttribute] public string Type { get; set; }
        public ParametersContainer Parameters { get; set; }
    }

    public class ParametersContainer
    {
        [XmlElement("Parameter")]
        public List<Parameter> Collection { get; set; } = new List<Parameter>();
    }

    /// <summary>A named parameter with its type name ("long", "float", "datetime", ...) and text value.</summary>
    public class Parameter
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Type { get; set; }
        [XmlAttribute] public string Value { get; set; }
        [XmlArray("Items"), XmlArrayItem("Item")]
        public List<Item> Items { get; set; }
        /// <summary>The nested record of a record-typed parameter.</summary>
        public Record Record { get; set; }
    }

    public class Item
    {
        public Record Record { get; set; }
    }
}
