using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Titrator.Models.Specification
{
    /// <summary>
    /// What a titrator certificate keeps for the next certificate of the same device: the
    /// device's configuration and the customer's contact.
    /// </summary>
    [Serializable]
    public class TitratorSpecificationData : SpecificationData
    {
        public DeviceSpecificationData TitratorDevice { get; set; }

        public CustomerSpecificationData TitratorCustomer { get; set; }

        public override string Version => "1.0.0.0";

        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }
    }

    [Serializable]
    public class DeviceSpecificationData
    {
        public DeviceSpecificationData()
        {
        }

        public DeviceSpecificationData(TitratorDevice device)
        {
            InstrumentFirmwareVersion = device.InstrumentFirmwareVersion;
            IntegratedBoardDetails = device.IntegratedBoardDetails;
            InterchangeableBoardDetails = device.InterchangeableBoardDetails;
            DosingUnits = device.DosingUnits;
            TitratorDetail = device.TitratorDetail;
            BuretteType = device.BuretteType;
            SpecifiedVolume = device.SpecifiedVolume;
            IsSerialNoOnGlass = device.IsSerialNoOnGlass;
        }

        public string InstrumentFirmwareVersion { get; set; }
        public List<IntegratedBoardDetail> IntegratedBoardDetails { get; set; }
        public List<InterchangeableBoardDetail> InterchangeableBoardDetails { get; set; }
        public List<DosingUnit> DosingUnits { get; set; }
        public TitratorDetail TitratorDetail { get; set; }
        public string BuretteType { get; set; }
        public double? SpecifiedVolume { get; set; }
        public bool IsSerialNoOnGlass { get; set; }
    }

    [Serializable]
    public class CustomerSpecificationData
    {
        public CustomerSpecificationData()
        {
        }

        public CustomerSpecificationData(TitratorCustomer customer)
        {
            ContactName = customer.ContactName;
            ContactPhone = customer.ContactPhone;
            ContactEmail = customer.ContactEmail;
        }

        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        public string ContactEmail { get; set; }
    }
}
