/*
 * Holds the recorded details of a dimensioning system for certificate XML, extending
 * DimensioningHead with site, software, environment and option fields plus lists of additional
 * heads and devices. InitializeDeviceDetails fills the location fields and creates empty lists
 * from a Device record. ApplySpecification later overwrites the fields from saved specification
 * data. It then rebuilds the additional heads and devices, looking up their device records through
 * the IArmService.
 */
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.DIM.Models.Specification;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DIM.Models
{
    [Serializable]
    public class DimensioningSystem : DimensioningHead
    {
        /// <summary>
        /// XmlSerializer requires a public parameterless constructor. Only EnvironmentCondition is
        /// created here, so the two additional lists stay null until InitializeDeviceDetails runs
        /// or a deserializer sets them.
        /// </summary>
        public DimensioningSystem()
        {
            EnvironmentCondition = new List<GenericTranslatableItem<ConditionOption>>();
        }

        public DimensioningSystem(Device device) : base(device)
        {
        }

        public List<AdditionalDevice> AdditionalDevices { get; set; }

        public List<DimensioningHead> AdditionalDimensioningHeads { get; set; }

        public double? ApproximateTemperature { get; set; }

        public string Building { get; set; }

        public double? ConveyorSpeed { get; set; }

        /// <summary>
        /// Each list element is written as a Condition XML element instead of the default
        /// type-based name.
        /// </summary>
        [XmlArrayItem("Condition")]
        public List<GenericTranslatableItem<ConditionOption>> EnvironmentCondition { get; set; }

        public string FirmwareVersion { get; set; }

        public string Floor { get; set; }

        public GenericTranslatableItem<YesNoNaOption> HostOnline { get; set; }

        public string Location { get; set; }

        public string OtherEnvironmentConditionDescription { get; set; }

        public GenericTranslatableItem<PackageSplittingOption> PackageSplitting { get; set; }

        public string Room { get; set; }

        public string SealedEventCounter { get; set; }

        public GenericTranslatableItem<YesNoNaOption> SideBySideDetection { get; set; }

        public DateTime? SoftwareReleaseDate { get; set; }

        public string SoftwareVersion { get; set; }

        public GenericTranslatableItem<YesNoNaOption> SortingOutput { get; set; }

        public string SystemName { get; set; }

        public GenericTranslatableItem<YesNoNaOption> SystemSealedOnArrival { get; set; }

        public GenericTranslatableItem<YesNoNaOption> SystemSealedOnDeparture { get; set; }

        public string TemperatureUnitOfMeasure { get; set; }
        /// <summary>
        /// Runs the base initialization first. It then replaces all three lists with empty ones,
        /// discarding any earlier contents, and copies the location, building, room, floor and
        /// system name from the device.
        /// </summary>
        protected override void InitializeDeviceDetails(Device device)
        {
            base.InitializeDeviceDetails(device);
            AdditionalDimensioningHeads = new List<DimensioningHead>();
            AdditionalDevices = new List<AdditionalDevice>();
            EnvironmentCondition = new List<GenericTranslatableItem<ConditionOption>>();

            Location = device.Location;
            Building = device.Building;
            Room = device.Room;
            Floor = device.Floor;
            SystemName = device.SystemName;
        }

        public static DimensioningSystem CreateDimensioningSystem(Device device)
        {
            return new DimensioningSystem(device);
        }

        /// <summary>
        /// Copies the system-level fields from the specification and then rebuilds both additional
        /// lists, so calling it again replaces entries rather than appending them. It calls Clear
        /// on AdditionalDimensioningHeads and AdditionalDevices, so those lists must already exist.
        /// </summary>
        public void ApplySpecification(DimensioningSpecificationData specification, IArmService armService)
        {
            // A null specification, or one without SystemSpecification, leaves the object
            // unchanged.
            if (specification?.SystemSpecification == null) { return; }

            SystemName = specification.SystemSpecification.SystemName;
            AssetNumber = specification.SystemSpecification.AssetNumber;
            ApprovalNumber = specification.SystemSpecification.ApprovalNumber;
            SoftwareVersion = specification.SystemSpecification.SoftwareVersion;
            SoftwareReleaseDate = specification.SystemSpecification.SoftwareReleaseDate;
            FirmwareVersion = specification.SystemSpecification.FirmwareVersion;
            ConveyorSpeed = specification.SystemSpecification.ConveyorSpeed;
            SealedEventCounter = specification.SystemSpecification.SealedEventCounter;
            // A null option stays null instead of becoming a translatable item for the enum's
            // default value. The same pattern is used for the next five options.
            HostOnline = specification.SystemSpecification.HostOnline != null ? GenericTranslatableItem<YesNoNaOption>.Create((YesNoNaOption)specification.SystemSpecification.HostOnline) : null;
            SystemSealedOnArrival = specification.SystemSpecification.SystemSealedOnArrival != null ? GenericTranslatableItem<YesNoNaOption>.Create((YesNoNaOption)specification.SystemSpecification.SystemSealedOnArrival) : null;
            SystemSealedOnDeparture = specification.SystemSpecification.SystemSealedOnDeparture != null ? GenericTranslatableItem<YesNoNaOption>.Create((YesNoNaOption)specification.SystemSpecification.SystemSealedOnDeparture) : null;
            PackageSplitting = specification.SystemSpecification.PackageSplitting != null ? GenericTranslatableItem<PackageSplittingOption>.Create((PackageSplittingOption)specification.SystemSpecification.PackageSplitting) : null;
            SortingOutput = specification.SystemSpecification.SortingOutput != null ? GenericTranslatableItem<YesNoNaOption>.Create((YesNoNaOption)specification.SystemSpecification.SortingOutput) : null;
            SideBySideDetection = specification.SystemSpecification.SideBySideDetection != null ? GenericTranslatableItem<YesNoNaOption>.Create((YesNoNaOption)specification.SystemSpecification.SideBySideDetection) : null;
            // Replaces the list with one item per stored condition. Select throws
            // ArgumentNullException if EnvironmentConditions is null.
            EnvironmentCondition = new List<GenericTranslatableItem<ConditionOption>>(specification.SystemSpecification.EnvironmentConditions.Select(GenericTranslatableItem<ConditionOption>.Create));
            OtherEnvironmentConditionDescription = specification.SystemSpecification.OtherEnvironmentConditionDescription;
            TemperatureUnitOfMeasure = specification.SystemSpecification.TemperatureUnitOfMeasure;

            AdditionalDimensioningHeads.Clear();
            AdditionalDevices.Clear();
            DimensioningHead newAdditionalHead;
            if (specification.SystemSpecification.AdditionalHeads != null)
            {
                foreach (var additionalHead in specification.SystemSpecification.AdditionalHeads)
                {
                    // Each head is built from the device record returned for its DeviceId, with
                    // customer suggested changes, and then receives its own head specification.
                    // DeviceId.Value throws InvalidOperationException when the id is null.
                    newAdditionalHead = DimensioningHead.CreateDimensioningHead(armService.GetDeviceByIdWithCustomerSugestedChanges(additionalHead.DeviceId.Value));
                    newAdditionalHead.ApplySpecification(additionalHead);
                    AdditionalDimensioningHeads.Add(newAdditionalHead);
                }
            }
            if (specification.SystemSpecification.AdditionalDevices != null)
            {
                // Non-peripheral entries are rebuilt from looked-up device records and added
                // before all peripheral ones, whatever order the specification uses. For example,
                // a specification listing peripheral A and then device B yields B, then A.
                foreach (var additionalHardware in specification.SystemSpecification.AdditionalDevices.Where(x => !x.IsPeripheral))
                {
                    var additionalHeadHardware = AdditionalDevice.RestoreAdditionalDeviceFromSpecData(armService.GetDeviceByIdWithCustomerSugestedChanges(additionalHardware.DeviceId.Value), additionalHardware.AssetNumber, additionalHardware.DeviceType);
                    AdditionalDevices.Add(additionalHeadHardware);
                }

                foreach (var peripheralSystem in specification.SystemSpecification.AdditionalDevices.Where(x => x.IsPeripheral))
                {
                    // Peripherals need no device lookup. They are created from the serial number,
                    // manufacturer, model, asset number, description and type stored in the
                    // specification.
                    var additionalPeripheralDevice = AdditionalDevice.CreatePeripheralDevice(peripheralSystem.SerialNumber, peripheralSystem.Manufacturer, peripheralSystem.Model, peripheralSystem.AssetNumber, peripheralSystem.OtherTypeDescription, peripheralSystem.DeviceType);
                    AdditionalDevices.Add(additionalPeripheralDevice);
                }
            }
        }
    }
}
