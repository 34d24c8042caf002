using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Titrator.Models
{
    /// <summary>
    /// A board (or dosing unit) of the titrator: its chip id, firmware and whether it is in use.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(IntegratedBoardDetail))]
    [XmlInclude(typeof(InterchangeableBoardDetail))]
    [XmlInclude(typeof(DosingUnit))]
    public abstract class BaseBoardDetails
    {
        protected BaseBoardDetails()
        {
        }

        protected BaseBoardDetails(string chipId, string firmwareVersion, bool enabled)
        {
            ChipId = chipId;
            FirmwareVersion = firmwareVersion;
            Enabled = enabled;
        }

        public string ChipId { get; set; }

        public string FirmwareVersion { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// The board's name as the screens' headers show it.
        /// </summary>
        public abstract string GetBoardType();
    }

    public enum IntegratedBoardType
    {
        Main,
        Drive,
        Sensor,
        Injection,
        Dosing,
        CarrierGas
    }

    public enum InterchangeableBoardType
    {
        Burette,
        Cannister,
        BothTest
    }

    [Serializable]
    public class IntegratedBoardDetail : BaseBoardDetails
    {
        public IntegratedBoardDetail()
        {
        }

        public IntegratedBoardDetail(IntegratedBoardType integratedBoardType, bool enabled, string chipId = null, string firmwareVersion = null)
            : base(chipId, firmwareVersion, enabled)
        {
            IntegratedBoardType = integratedBoardType;
        }

        public IntegratedBoardType IntegratedBoardType { get; set; }

        public override string GetBoardType() => IntegratedBoardType.ToString();
    }

    [Serializable]
    public class InterchangeableBoardDetail : BaseBoardDetails
    {
        public InterchangeableBoardDetail()
        {
        }

        public InterchangeableBoardDetail(int slot, bool enabled, InterchangeableBoardType? interchangeableBoardType = null,
                                          string chipId = null, string firmwareVersion = null)
            : base(chipId, firmwareVersion, enabled)
        {
            Slot = slot;
            InterchangeableBoardType = interchangeableBoardType;
        }

        public int Slot { get; set; }

        public InterchangeableBoardType? InterchangeableBoardType { get; set; }

        public override string GetBoardType() => InterchangeableBoardType?.ToString();
    }

    [Serializable]
    public class DosingUnit : BaseBoardDetails
    {
        public DosingUnit()
        {
        }

        public DosingUnit(string serialNumber, string firmwareVersion, string chipId, bool enabled)
            : base(chipId, firmwareVersion, enabled)
        {
            SerialNumber = serialNumber;
        }

        public string SerialNumber { get; set; }

        public override string GetBoardType() => nameof(DosingUnit);
    }
}
