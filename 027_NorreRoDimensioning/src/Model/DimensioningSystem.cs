/*
 * Models a whole dimensioning system as a DimensioningHead extended with site details, software
 * and firmware data, yes/no/NA options, environment conditions and lists of extra heads and
 * devices. A system is built through CreateDimensioningSystem from a Device, and
 * InitializeDeviceDetails fills the site fields and creates empty lists. ApplySpecification then
 * overwrites the fields from a saved specification and rebuilds both lists, fetching device
 * records through the IArmService resolved from the service locator. ApplySpecification clears the
 * lists that InitializeDeviceDetails creates, so it relies on that method having run on the
 * instance first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.DataModels;
using NorreRo.Dimensioning.Model.Specification;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dimensioning.Model
{
    public class DimensioningSystem : DimensioningHead
    {
        /// <summary>
        /// Routes creation through the private device constructor, which passes the device on to
        /// the DimensioningHead base.
        /// </summary>
        public static DimensioningSystem CreateDimensioningSystem(Device device)
        {
            return new DimensioningSystem(device);
        }

        /// <summary>
        /// Leaves AdditionalDimensioningHeads and AdditionalDevices null and only creates an empty
        /// EnvironmentCondition, so ApplySpecification cannot be called on an instance built this
        /// way until those lists are assigned.
        /// </summary>
        protected DimensioningSystem()
        {
            EnvironmentCondition = new List<GenericTranslatableItem<ConditionOption>>();
        }

        private DimensioningSystem(Device device) : base(device)
        {

        }

        #region Properties

        public List<AdditionalDevice> AdditionalDevices { get; set; }

        public List<DimensioningHead> AdditionalDimensioningHeads { get; set; }

        public double? ApproximateTemperature { get; set; }

        public string Building { get; set; }

        public double? ConveyorSpeed { get; set; }

        /// <summary>
        /// Serialized as an array whose elements are named Condition. ApplySpecification replaces
        /// the whole list rather than adding to it.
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

        #endregion

        /// <summary>
        /// Copies the system part of a specification onto this object and rebuilds the additional
        /// heads and devices from it. A null specification or a null SystemSpecification returns
        /// with nothing changed; otherwise every listed field is overwritten, including with null.
        /// </summary>
        public void ApplySpecification(DimensioningSpecificationData specification)
        {
            if (specification == null || specification.SystemSpecification == null)
            {
                return;
            }

            SystemName = specification.SystemSpecification.SystemName;
            AssetNumber = specification.SystemSpecification.AssetNumber;
            ApprovalNumber = specification.SystemSpecification.ApprovalNumber;
            SoftwareVersion = specification.SystemSpecification.SoftwareVersion;
            SoftwareReleaseDate = specification.SystemSpecification.SoftwareReleaseDate;
            FirmwareVersion = specification.SystemSpecification.FirmwareVersion;
            ConveyorSpeed = specification.SystemSpecification.ConveyorSpeed;
            SealedEventCounter = specification.SystemSpecification.SealedEventCounter;
            // Each nullable option is mapped the same way: null stays null and a value is wrapped
            // through Create, so an option left unset in the specification clears any value held
            // here.
            HostOnline = specification.SystemSpecification.HostOnline == null
                    ? null
                    : GenericTranslatableItem<YesNoNaOption>.Create(
                        specification.SystemSpecification.HostOnline.Value);

            SystemSealedOnArrival = specification.SystemSpecification.SystemSealedOnArrival == null
                    ? null
                    : GenericTranslatableItem<YesNoNaOption>.Create(
                        specification.SystemSpecification.SystemSealedOnArrival.Value);

            SystemSealedOnDeparture = specification.SystemSpecification.SystemSealedOnDeparture == null
                    ? null
                    : GenericTranslatableItem<YesNoNaOption>.Create(
                        specification.SystemSpecification.SystemSealedOnDeparture.Value);

            PackageSplitting = specification.SystemSpecification.PackageSplitting == null
                    ? null
                    : GenericTranslatableItem<PackageSplittingOption>.Create(
                        specification.SystemSpecification.PackageSplitting.Value);

            SortingOutput = specification.SystemSpecification.SortingOutput == null
                    ? null
                    : GenericTranslatableItem<YesNoNaOption>.Create(specification.SystemSpecification.SortingOutput.Value);

            SideBySideDetection = specification.SystemSpecification.SideBySideDetection == null
                    ? null
                    : GenericTranslatableItem<YesNoNaOption>.Create(
                        specification.SystemSpecification.SideBySideDetection.Value);

            // Builds a new list instead of editing the old one. EnvironmentConditions has no null
            // check, so a null collection makes Select throw ArgumentNullException.
            EnvironmentCondition = new List<GenericTranslatableItem<ConditionOption>>(
                specification.SystemSpecification.EnvironmentConditions.Select(GenericTranslatableItem<ConditionOption>.Create));

            OtherEnvironmentConditionDescription = specification.SystemSpecification.OtherEnvironmentConditionDescription;
            TemperatureUnitOfMeasure = specification.SystemSpecification.TemperatureUnitOfMeasure;

            // Existing heads and devices are dropped before rebuilding, so repeated calls do not
            // accumulate entries. Both lists must already exist, which InitializeDeviceDetails
            // ensures.
            AdditionalDimensioningHeads.Clear();
            AdditionalDevices.Clear();

            // Resolved once and shared by both lookup loops below.
            IArmService armService = ServiceLocator.Current.GetInstance<IArmService>();

            if (specification.SystemSpecification.AdditionalHeads != null)
            {
                foreach (DeviceSpecificationData headSpec in specification.SystemSpecification.AdditionalHeads)
                {
                    // DeviceId must have a value; each head starts from the device record returned
                    // by the service and then applies its own part of the specification.
                    DimensioningHead dimensioningHead =
                        DimensioningHead.CreateDimensioningHead(armService
                            .GetDeviceByIdWithCustomerSugestedChanges(headSpec.DeviceId.Value));
                    dimensioningHead.ApplySpecification(headSpec);
                    AdditionalDimensioningHeads.Add(dimensioningHead);
                }
            }

            if (specification.SystemSpecification.AdditionalDevices != null)
            {
                // Non-peripheral devices are restored from their stored device record, so each
                // needs a DeviceId with a value.
                foreach (
                    AdditionalDeviceSpecificationData deviceSpec in specification.SystemSpecification.AdditionalDevices.Where(x => !x.IsPerypheral))
                {
                    AdditionalDevice additionalDevice =
                        AdditionalDevice.RestoreAdditionalDeviceFromSpecData(
                            armService.GetDeviceByIdWithCustomerSugestedChanges(deviceSpec.DeviceId.Value),
                        deviceSpec.AssetNumber,
                        deviceSpec.DeviceType);
                    AdditionalDevices.Add(additionalDevice);
                }
            }

            // Peripherals are added in a second pass, so all non-peripheral devices come first in
            // AdditionalDevices whatever the specification order: a specification listing P1, D1,
            // P2 ends up as D1, P1, P2.
            if (specification.SystemSpecification.AdditionalDevices != null)
            {
                foreach (
                    AdditionalDeviceSpecificationData deviceSpec in specification.SystemSpecification.AdditionalDevices.Where(x => x.IsPerypheral))
                {
                    // Peripherals are built only from the fields in the specification, with no
                    // service lookup.
                    AdditionalDevice additionalDevice = AdditionalDevice.CreatePerypherialDevice(deviceSpec.SerialNumber, deviceSpec.Manufacturer, deviceSpec.Model, deviceSpec.AssetNumber, deviceSpec.OtherTypeDescription, deviceSpec.DeviceType);
                    AdditionalDevices.Add(additionalDevice);
                }
            }
        }

        /// <summary>
        /// Runs the base initialization first, then replaces all three lists with empty ones and
        /// copies the site fields and system name from the device record.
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
    }
}
