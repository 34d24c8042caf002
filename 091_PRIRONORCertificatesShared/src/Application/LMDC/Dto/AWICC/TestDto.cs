/*
 * Carries the setup and outcome of one device test: when it began and ended, which lane and
 * conveyor it used, which loads were set up, audit reason codes, and the recorded weight
 * indications. TestLoadSetup holds numbered TargetLoadDto groups, each listing TestLoadDto
 * entries, and TestExecution wraps the WeighingIndicationRecordDto readings.
 */
using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC
{
    public class TestExecutionDto 
    {
        public Collection<WeighingIndicationRecordDto> WeighingIndicationRecords { get; set; }
    }

    public class TestDto 
    {
        public string TestType { get; set; }
        public string TestTypeDescription { get; set; }
        public int TestExecutionOrder { get; set; }
        public DateTime TestBeginTS { get; set; }
        public DateTime TestEndTS { get; set; }
        public int LaneNo { get; set; }
        public int ConveyorNo { get; set; }
        public string ConveyorMode { get; set; }
        /// <summary>
        /// Conveyor speed is kept as a string here, unlike the numeric speed in TargetSpeed.
        /// </summary>
        public string ConveyorSpeed { get; set; }
        public string FrontOfPlatter { get; set; }
        public string Band { get; set; }
        public Collection<TargetLoadDto> TestLoadSetup { get; set; }
        public Collection<string> AuditReasonCodes { get; set; }
        public TestExecutionDto TestExecution { get; set; }
    }

    public class TargetLoadDto 
    {
        public int Number { get; set; }
        public string TestLoadType { get; set; }
        public Collection<TestLoadDto> TestLoads { get; set; }
    }

    public class TestLoadDto 
    {
        public string TestLoadID { get; set; }
        public string TestLoadDescription { get; set; }
        public string TestLoadUnitOfMeasure { get; set; }
        public decimal TestLoadGrossNominalWeight { get; set; }
        /// <summary>
        /// Net nominal and reference weights are nullable, so a load may carry only its gross
        /// nominal weight.
        /// </summary>
        public decimal? TestLoadNetNominalWeight { get; set; }
        public decimal? TestLoadReferenceWeight { get; set; }
    }

    public class WeighingIndicationRecordDto 
    {
        public int Number { get; set; }
        public decimal Indication { get; set; }
        public DateTime IndicationTS { get; set; }
        /// <summary>
        /// Audit records sit in the same collection as ordinary readings, and IsAuditRecord with
        /// AuditCode tells them apart.
        /// </summary>
        public bool IsAuditRecord { get; set; }
        public string AuditCode { get; set; }
    }
}
