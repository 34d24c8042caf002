/*
 * Serializable specification payload for an EP certificate. It holds a memo, the test setups, the
 * selected weight sets, the performed test types, and the display, contact and terminal details.
 * DeviceId and CertificateCode read and write straight through to the inherited Specification
 * object. The constructor creates that object, so both accessors have a target from the start.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Models.Specification
{
    [System.Serializable]
    public class EpSpecData : SpecificationData
    {
        public string Memo { get; set; }

        /// <summary>
        /// The list is get-only and created up front, so serializers and callers fill this existing
        /// list instead of replacing it.
        /// </summary>
        public List<TestSetupSpec> Tests { get; } = new List<TestSetupSpec>();

        public WeightSetIdSpec[] SelectedWeightSets { get; set; }

        public TestTypesSpec TestsPerformed { get; set; }

        public DisplayDetailsSpec TestDisplayMode { get; set; }

        public CustomerContactSpec CustomerContact { get; set; }

        public TerminalDetailsSpec TerminalDetails { get; set; }

        public long DeviceId
        {
            get => Specification.DeviceId;
            set => Specification.DeviceId = value;
        }

        public string CertificateCode
        {
            get => Specification.Certificate;
            set => Specification.Certificate = value;
        }

        private const string CurrentVersion = "1.0.0";

        public override string Version => CurrentVersion;

        public override void VerifyChanges(System.ComponentModel.INotifyPropertyChanged viewModel)
        {
        }

        /// <summary>
        /// Without this, DeviceId and CertificateCode would have no Specification instance to read
        /// from or write to.
        /// </summary>
        public EpSpecData()
        {
            Specification = new();
        }
    }
}
