/*
 * Holds the data for a "CWPV" certificate and the steps that fill it and save it.
 * `CwPvCertificate` holds system checks, a functional test, and linearity, corner-load and
 * dynamic-weight runs. Each run holds tests, and each test holds readings. The constructor
 * registers `CwPvRegistry`, creates every run container and copies the technician's address
 * settings. `InitializeDevice` builds a weighing configuration from the first conveyor's ranges
 * when the device has none, and `StoreSpecificationData` rebuilds the specification lists from the
 * runs' test loads. `Serialize` writes the object graph to XML through a serializer from the
 * service locator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using NorreRo.Core;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap.EnumConverting;
using CommonServiceLocator;
using PRIRONOR.Certificates.Shared.Converters;
using Conveyor = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing.Conveyor;
using Customer = PRIRONOR.Certificates.Common.ArmService.Customer;
using Device = PRIRONOR.Certificates.Common.ArmService.Device;
using Specification = NorreRo.Core.Processes.Implementations.Specification;

namespace NorreRo.CwPv.Models
{
    /// <summary>
    /// Holds the corner-load tests. The constructor creates an empty list, so
    /// `StoreSpecificationData` can loop over `Tests` on a new instance without a null check.
    /// </summary>
    public class CornerLoadRun
    {
        public CornerLoadRun()
        {
            Tests = new List<CornerLoadTest>();
        }

        /// <summary>
        /// `XmlArray` sets the name of the XML element that wraps the list to `CornerLoadTests`,
        /// separately from the property name.
        /// </summary>
        [XmlArray("CornerLoadTests")]
        public List<CornerLoadTest> Tests { get; set; }
    }

    public class CornerLoadTest
    {
        public CornerLoadTest()
        {
            Readings = new List<CornerLoadReading>();
        }

        public int Order { get; set; }

        /// <summary>
        /// `StoreSpecificationData` copies this load's `Actual` into `StaticCornerLoadSpecs`; when
        /// it is null, the specification gets a null load.
        /// </summary>
        public NumberDisplay TestLoad { get; set; }

        [XmlArray("CornerLoadReadings")]
        public List<CornerLoadReading> Readings { get; set; }

        public NumberDisplay Tolerance { get; set; }

        public IndicationResult Result { get; set; }
    }

    public class CornerLoadReading
    {
        /// <summary>
        /// Only `Value` is created up front; `Deviation` and `Result` start out null.
        /// </summary>
        public CornerLoadReading()
        {
            Value = new NumberDisplay();
        }

        public int TestPoint { get; set; }

        public NumberDisplay Value { get; set; }

        public NumberDisplay Deviation { get; set; }

        public IndicationResult Result { get; set; }
    }

    /// <summary>
    /// `XmlInclude` makes `CertificateCustomer` and `CwPvDevice` known types for XML serialization
    /// when they appear through base-class members.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CertificateCustomer))]
    [XmlInclude(typeof(CwPvDevice))]
    public class CwPvCertificate : WeighingCertificate<CertificateCustomer, CwPvDevice, CwPvSpecificationData>, ICwPvCertificate
    {
        public bool StaticTolerancesUpdated { get; set; }

        public bool DynamicTolerancesUpdated { get; set; }

        public bool DynamicMeanToleranceUpdated { get; set; }

        public Specification? SpecificationSource { get; set; }

        public ToleranceDivision? ToleranceDivision { get; set; }

        public string WeightSetNumber { get; set; }
        public string CertificateNumber { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
        public DateTime? NextCalibrationDate { get; set; }

        /// <summary>
        /// This follows the XmlSerializer `ShouldSerialize` naming convention for
        /// `NextCalibrationDate`: when no date is set it returns false, so the element can be left
        /// out of the XML.
        /// </summary>
        public bool ShouldSerializeNextCalibrationDate()
        {
            return NextCalibrationDate.HasValue;
        }

        public string NextCalibrationText { get; set; }

        public DateTime CalibrationDate { get; set; }
        public string Remarks { get; set; }

        public bool IsHighSpeed { get; set; }

        public bool UseAlternateAddress { get; set; }
        public string AddressTitle { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public bool ShowStateProvince { get; set; }

        /// <summary>
        /// `DoNotWire` (from `Castle.Core`) stops the container from injecting this property, and
        /// the same holds for the test sections below; they are set only by the constructor or by
        /// callers.
        /// </summary>
        [DoNotWire]
        public NumberDisplay StaticTestReadability { get; set; }

        [DoNotWire]
        public SystemChecks SystemChecks { get; set; }

        [DoNotWire]
        public SystemFunctionalTest SystemFunctionalTest { get; set; }

        [DoNotWire]
        public LinearityRun Linearity { get; set; }

        [DoNotWire]
        public CornerLoadRun CornerLoad { get; set; }

        [DoNotWire]
        public DynamicWeightRun DynamicWeight { get; set; }

        /// <summary>
        /// A fixed value that `XmlIgnore` keeps out of the XML; it always returns `"III"`.
        /// </summary>
        [XmlIgnore]
        public string DefaultDeviceClass
        {
            get { return "III"; }
        }

        /// <summary>
        /// Order matters: `CwPvRegistry` is registered before any other setup. Each run gets an
        /// empty list so later loops never meet null. The technician settings are copied once here,
        /// so later changes to `ITechnicianInfo` do not reach an existing certificate.
        /// </summary>
        public CwPvCertificate()
        {
            Proxy.Current.Register<CwPvRegistry>();
            SystemChecks = new SystemChecks();
            SystemFunctionalTest = new SystemFunctionalTest();
            this.Linearity = new LinearityRun();
            CornerLoad = new CornerLoadRun();
            DynamicWeight = new DynamicWeightRun();
            DocumentTypeCode = "CWPV";

            var ti = Proxy.Current.Get<ITechnicianInfo>();
            IsHighSpeed = ti.IsHighSpeed;
            UseAlternateAddress = ti.UseAlternateAddress;
            AddressTitle = ti.AddressTitle;
            Address1 = ti.Address1;
            Address2 = ti.Address2;
            Address3 = ti.Address3;
            Address4 = ti.Address4;
            ShowStateProvince = ti.ShowStateProvince;
        }

        /// <summary>
        /// Serialize the certificate into a System.Xml.XmlDocument
        /// </summary>
        /// <returns></returns>
        public override XmlDocument Serialize()
        {
            //Using a writer is the right way
            //http://msdn.microsoft.com/en-us/library/aa302290.aspx
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<CwPvCertificate>())
            {
                // The serializer writes into the `StringBuilder` through an `XmlWriter`. The text
                // is then parsed into a new `XmlDocument`, so the caller gets a loaded DOM and not
                // the raw string.
                var sb = new StringBuilder();
                using (var writer = System.Xml.XmlWriter.Create(sb))
                {
                    serializer.Serialize(writer, this);

                    var certificateXmlDocument = new XmlDocument();
                    certificateXmlDocument.LoadXml(sb.ToString());
                    return certificateXmlDocument;
                }
            }
        }

        /// <summary>
        /// This override does nothing, so the `option` passed in is ignored for this certificate
        /// type.
        /// </summary>
        public override void SaveSummaryInformation(Options option)
        {
        }

        public override void LoadSpecification()
        {
            // Replaces `Specification` with the data loaded for the current `Device` and
            // `StartCode`; `StoreSpecificationData` writes into this object later.
            Specification = WeighingSpecificationData.Load<CwPvSpecificationData>(Device, StartCode);
        }

        public override void StoreSpecificationData()
        {
            // The base data is stored first, then the contact fields and readability. Each
            // specification list is cleared before it is rebuilt, so it matches the current runs
            // instead of adding to earlier entries.
            base.StoreSpecificationData();

            Specification.ContactName = ContactName;
            Specification.ContactEmail = ContactEmail;
            Specification.ContactPhone = ContactPhone;

            // The explicit cast turns the `NumberDisplay` into a nullable double for the
            // specification.
            Specification.StaticTestReadability = (double?)StaticTestReadability;

            // Linearity Test

            Specification.LinearitySpecs.Clear();

            // Adds one entry per linearity reading, in test order and then reading order. For
            // example, two tests of three readings each give six `LinearitySpecs` entries.
            foreach (var test in Linearity.Tests)
            {
                foreach (var reading in test.Readings)
                {
                    // A reading without a `TestLoad` is stored as a null load rather than being
                    // skipped, so the entry count still matches the reading count.
                    var m = new CwPvSpecificationData.LinearityTestSpecifications
                    {
                        TestLoad = reading.TestLoad != null ? reading.TestLoad.Actual : new double?()
                    };
                    Specification.LinearitySpecs.Add(m);
                }
            }

            // Static Corner Load Test

            Specification.StaticCornerLoadSpecs.Clear();

            // Corner load adds one entry per test, not per reading; the individual readings are
            // not stored in the specification.
            foreach (var test in CornerLoad.Tests)
            {
                var m = new CwPvSpecificationData.StaticCornerLoadTestSpecifications
                {
                    TestLoad = test.TestLoad != null ? test.TestLoad.Actual : new double?()
                };
                Specification.StaticCornerLoadSpecs.Add(m);
            }

            Specification.DynamicWeightSpecs.Clear();

            // Dynamic Weight Test
            foreach (var test in DynamicWeight.Tests)
            {
                foreach (var reading in test.Readings)
                {
                    // The nominal weight, speed and number of weighings each become a nullable
                    // double, null when the reading lacks them; the product text values are copied
                    // as they are.
                    var m = new CwPvSpecificationData.DynamicWeightTestSpecifications
                    {
                        TestLoad = reading.NominalWeight != null ? reading.NominalWeight.Actual : new double?(),
                        Speed = reading.Speed != null ? reading.Speed.Actual : new double?(),
                        NumberOfWeighings = reading.NumberOfWeighings != null ? reading.NumberOfWeighings.Actual : new double?(),
                        Product = reading.Product,
                        ProductNumber = reading.ProductNumber
                    };

                    Specification.DynamicWeightSpecs.Add(m);
                }
            }
        }

        public override IEnumerable<Options> GetCurrentMappedOptions()
        {
            // Returns every value of the `Options` enum no matter what the certificate holds, as a
            // new list on each call.
            var curentOptions = Enum.GetValues(typeof(Options)).Cast<Options>().ToList();

            return curentOptions;
        }

        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            // The null-conditional chain gives a null conveyor when the device lookup returns null
            // or has no conveyors. Only the first conveyor is used.
            var newDevice = Proxy.Current.Get<IDeviceService>().TryGetAutomaticWeighingDevice((int)device.Id);
            Conveyor conveyor = newDevice?.Conveyors?.FirstOrDefault();

            // A configuration that is already present is kept; one is built only when the device
            // has none.
            if (device.DeviceConfigurationWeighingData == null)
            {
                var ranges = conveyor?.Ranges;
                // `Ranges` records the full count while only the first four ranges are copied. For
                // example, five ranges give `Ranges` = 5 and `Capacity1`–`Capacity4` from ranges
                // one to four.
                if (ranges != null && ranges.Length > 0)
                {
                    // Up to four ranges are copied; range one is read directly and ranges two to
                    // four become null when absent. An empty Ranges array leaves the configuration
                    // null.
                    device.DeviceConfigurationWeighingData = new DeviceConfigurationWeighing
                    {
                        Class = newDevice.Class,
                        InstrumentType = InstrumentTypeConverter.Instance.ConvertToString(conveyor.InstrumentType),
                        Ranges = conveyor.Ranges.Length,
                        UnitOfMeasure = MassUnitOfMeasureConverter.Instance.ConvertToString(newDevice.MassUnitOfMeasure),
                        // first range
                        Capacity1 = conveyor.Ranges[0].Capacity,
                        Capacity2 = conveyor.Ranges.ElementAtOrDefault(1)?.Capacity,
                        Capacity3 = conveyor.Ranges.ElementAtOrDefault(2)?.Capacity,
                        Capacity4 = conveyor.Ranges.ElementAtOrDefault(3)?.Capacity,
                        // D
                        D1 = conveyor.Ranges[0].DValue,
                        D2 = conveyor.Ranges.ElementAtOrDefault(1)?.DValue,
                        D3 = conveyor.Ranges.ElementAtOrDefault(2)?.DValue,
                        D4 = conveyor.Ranges.ElementAtOrDefault(3)?.DValue,
                        // E
                        E1 = conveyor.Ranges[0].E,
                        E2 = conveyor.Ranges.ElementAtOrDefault(1)?.E,
                        E3 = conveyor.Ranges.ElementAtOrDefault(2)?.E,
                        E4 = conveyor.Ranges.ElementAtOrDefault(3)?.E,
                    };
                }
            }

            // When overwriting, a new `CwPvDevice` is built from `device`, which carries any
            // configuration just created above. Otherwise an existing `Device` is re-initialized
            // in place. If there is no `Device` and overwrite is false, nothing changes.
            if (overwriteCertificateData)
            {
                Device = new CwPvDevice(device);
            }
            else if (Device != null)
            {
                Device.Initialize(device);
            }
        }

        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                // The second name line is appended with exactly one space between the two parts.
                // For example, "Main" + "Store" gives "Main Store", and "Main " + "Store" also
                // gives "Main Store". A `Name2` that is empty or only whitespace is skipped.
                Customer = new CertificateCustomer(customer, device);
                if (!string.IsNullOrWhiteSpace(customer.Name2))
                {
                    Customer.Name += Customer.Name.EndsWith(" ") || customer.Name2.StartsWith(" ") ? customer.Name2 : " " + customer.Name2;
                }
            }
        }

        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns it.
        /// </summary>
        public List<WeightEquipment> SelectedWeights { get; set; }
    }

    [Serializable]
    public class CwPvDevice : CertificateWeighingDevice
    {
        public CwPvDevice()
        {
        }

        /// <summary>
        /// The base constructor runs first, so `Ranges` and `StoredDevice` are already filled here.
        /// </summary>
        public CwPvDevice(Device device)
            : base(device)
        {
            // Joins each range's readability display text followed by a space. For example, "0.1"
            // and "0.2" give "0.1 0.2 " with a trailing space; no ranges give an empty string.
            this.DeviceReadability = Ranges.Aggregate("", (current, range) => current + (range.Readability.Display + " "));
            this.FirmwareNumber = this.StoredDevice.SoftwareVersion;
            this.MaxDeviceCapacity = this.GetMaxCapacity(0);
        }

        public string DeviceReadability { get; set; }

        public string FirmwareNumber { get; set; }

        public double MaxDeviceCapacity { get; set; }
    }

    /// <summary>
    /// Like the other runs, the constructor sets `Tests` to an empty list so callers can enumerate
    /// it without a null check.
    /// </summary>
    public class DynamicWeightRun
    {
        public DynamicWeightRun()
        {
            Tests = new List<DynamicWeightTest>();
        }

        [XmlArray("DynamicWeightTests")]
        public List<DynamicWeightTest> Tests { get; set; }
    }

    public class DynamicWeightTest
    {
        public DynamicWeightTest()
        {
            Readings = new List<DynamicWeightReading>();
        }

        public int Order { get; set; }

        [XmlArray("DynamicWeightReadings")]
        public List<DynamicWeightReading> Readings { get; set; }

        public IndicationResult Result { get; set; }

        public string SpeedUnitOfMeasure { get; set; }
    }

    /// <summary>
    /// This class has no constructor, so every `NumberDisplay` here starts null;
    /// `StoreSpecificationData` checks each one it reads.
    /// </summary>
    public class DynamicWeightReading
    {
        public int TestPoint { get; set; }

        public string Product { get; set; }
        public string ProductNumber { get; set; }
        public NumberDisplay Speed { get; set; }

        public NumberDisplay NumberOfWeighings { get; set; }

        public NumberDisplay NominalWeight { get; set; }

        public NumberDisplay MeanValue { get; set; }

        public NumberDisplay StandardDeviation { get; set; }

        public NumberDisplay Tolerance { get; set; }

        // Weighing Device Result
        public IndicationResult Result { get; set; }

        public NumberDisplay MeanValueTolerance { get; set; }

        // Individual Pass / Fail
        public IndicationResult DeviationResult { get; set; }

        // Mean Value Pass / Fail
        public IndicationResult MeanValueResult { get; set; }
    }

    /// <summary>
    /// Holds the linearity tests; `Tests` starts as an empty list.
    /// </summary>
    public class LinearityRun
    {
        public LinearityRun()
        {
            Tests = new List<LinearityTest>();
        }

        [XmlArray("LinearityTests")]
        public List<LinearityTest> Tests { get; set; }
    }

    public class LinearityTest
    {
        public LinearityTest()
        {
            Readings = new List<LinearityReading>();
        }

        public int Order { get; set; }

        [XmlArray("LinearityReadings")]
        public List<LinearityReading> Readings { get; set; }

        public IndicationResult Result { get; set; }
    }

    /// <summary>
    /// `TestLoad` may be null; `StoreSpecificationData` then stores a null load for this reading.
    /// </summary>
    public class LinearityReading
    {
        public int TestPoint { get; set; }

        public string Target { get; set; }

        public NumberDisplay TestLoad { get; set; }

        public NumberDisplay Value { get; set; }

        public NumberDisplay Deviation { get; set; }

        public NumberDisplay Tolerance { get; set; }

        public IndicationResult Result { get; set; }
    }

    /// <summary>
    /// Holds the check results, plus one `TranslatableItem` per check that is built from that
    /// check's `ToString()` each time it is read.
    /// </summary>
    [Serializable]
    public class SystemChecks
    {
        public SystemCheck ACPowerInput { get; set; }
        public SystemCheck DCPowerSupply { get; set; }
        public SystemCheck EmergencyStop { get; set; }
        public SystemCheck BeltTrack { get; set; }
        public SystemCheck ConveyerSpeed { get; set; }
        public SystemCheck BeltSpeed { get; set; }
        public SystemCheck RezeroFunction { get; set; }
        public SystemCheck MinProductSpacing { get; set; }
        public SystemCheck LightBarrier { get; set; }
        public ConfirmationCheck ControlInterface { get; set; }
        public ConfirmationCheck MetalDetector { get; set; }
        public ConfirmationCheck XRay { get; set; }
        public ConfirmationCheck Printer { get; set; }
        public ConfirmationCheck OtherEquipment { get; set; }

        public string RemarkAndRecommendation { get; set; }

        /// <summary>
        /// The setter here and on the properties below discards any value, so reading the item
        /// always reflects the current check.
        /// </summary>
        public TranslatableItem AcPowerInputTranslatableItem
        {
            get { return TranslatableItem.Create(ACPowerInput.ToString()); }
            set { }
        }

        public TranslatableItem DCPowerSupplyTranslatableItem
        {
            get { return TranslatableItem.Create(DCPowerSupply.ToString()); }
            set { }
        }

        public TranslatableItem EmergencyStopTranslatableItem
        {
            get { return TranslatableItem.Create(EmergencyStop.ToString()); }
            set { }
        }

        public TranslatableItem BeltTrackTranslatableItem
        {
            get { return TranslatableItem.Create(BeltTrack.ToString()); }
            set { }
        }

        public TranslatableItem ConveyerSpeedTranslatableItem
        {
            get { return TranslatableItem.Create(ConveyerSpeed.ToString()); }
            set { }
        }

        public TranslatableItem BeltSpeedTranslatableItem
        {
            get { return TranslatableItem.Create(BeltSpeed.ToString()); }
            set { }
        }

        public TranslatableItem RezeroFunctionTranslatableItem
        {
            get { return TranslatableItem.Create(RezeroFunction.ToString()); }
            set { }
        }

        public TranslatableItem MinProductSpacingTranslatableItem
        {
            get { return TranslatableItem.Create(MinProductSpacing.ToString()); }
            set { }
        }

        public TranslatableItem LightBarrierTranslatableItem
        {
            get { return TranslatableItem.Create(LightBarrier.ToString()); }
            set { }
        }

        public TranslatableItem ControlInterfaceTranslatableItem
        {
            get { return TranslatableItem.Create(ControlInterface.ToString()); }
            set { }
        }

        public TranslatableItem MetalDetectorTranslatableItem
        {
            get { return TranslatableItem.Create(MetalDetector.ToString()); }
            set { }
        }

        public TranslatableItem XRayTranslatableItem
        {
            get { return TranslatableItem.Create(XRay.ToString()); }
            set { }
        }

        public TranslatableItem PrinterTranslatableItem
        {
            get { return TranslatableItem.Create(Printer.ToString()); }
            set { }
        }

        /// <summary>
        /// This property's name differs from the check it reads; it is built from `OtherEquipment`.
        /// </summary>
        public TranslatableItem SystemCheckOtherEquipmentTranslatableItem
        {
            get { return TranslatableItem.Create(OtherEquipment.ToString()); }
            set { }
        }
    }
}
