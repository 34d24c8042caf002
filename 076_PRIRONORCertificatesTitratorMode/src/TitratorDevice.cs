using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models.Specification;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// The titrator under test: its boards, dosing units and details, and which tests its model
    /// takes (set by the device initializer from the titrator settings).
    /// </summary>
    [Serializable]
    public class TitratorDevice : CertificateDevice
    {
        public TitratorDevice()
        {
            IntegratedBoardDetails = new List<IntegratedBoardDetail>();
            InterchangeableBoardDetails = new List<InterchangeableBoardDetail>();
            DosingUnits = new List<DosingUnit>();
        }

        public TitratorDevice(Device device) : base(device)
        {
            IntegratedBoardDetails = new List<IntegratedBoardDetail>();
            InterchangeableBoardDetails = new List<InterchangeableBoardDetail>();
            DosingUnits = new List<DosingUnit>();
        }

        public string InstrumentFirmwareVersion { get; set; }

        public List<IntegratedBoardDetail> IntegratedBoardDetails { get; set; }
        public List<InterchangeableBoardDetail> InterchangeableBoardDetails { get; set; }
        public List<DosingUnit> DosingUnits { get; set; }
        public TitratorDetail TitratorDetail { get; set; }
        public string BuretteType { get; set; }
        public double? SpecifiedVolume { get; set; }
        public bool IsSerialNoOnGlass { get; set; }

        public bool InterchangeableBoardEnabled { get; set; }
        public bool DosingUnitEnabled { get; set; }
        public bool BuretteTestEnabled { get; set; }
        public bool IsMeasuredValueTestEnabled { get; set; }
        public bool IsBuretteTypeComboVisible { get; set; }
        public bool IsSpecifiedVolumeEnabled { get; set; }
        public bool IsSerialNoOnGlassEnabled { get; set; }
        public bool IsTitratorEquipmentEnabled { get; set; }
        public bool IsMeasuredOvenTemperatureTestEnabled { get; set; }
        public bool IsTemperatureStabilityTestEnabled { get; set; }

        /// <summary>
        /// Takes the configuration stored for this device by an earlier certificate; nothing
        /// changes without one.
        /// </summary>
        public void ApplySpecification(TitratorSpecificationData specification)
        {
            var stored = specification?.TitratorDevice;
            if (stored == null)
                return;

            InstrumentFirmwareVersion = stored.InstrumentFirmwareVersion;
            IntegratedBoardDetails = stored.IntegratedBoardDetails ?? IntegratedBoardDetails;
            InterchangeableBoardDetails = stored.InterchangeableBoardDetails ?? InterchangeableBoardDetails;
            DosingUnits = stored.DosingUnits ?? DosingUnits;
            TitratorDetail = stored.TitratorDetail ?? TitratorDetail;
            BuretteType = stored.BuretteType;
            SpecifiedVolume = stored.SpecifiedVolume;
            IsSerialNoOnGlass = stored.IsSerialNoOnGlass;
        }
    }
}
