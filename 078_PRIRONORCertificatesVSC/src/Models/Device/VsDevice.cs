/*
 * Holds the vehicle scale's own device record on top of the shared weighing device: platform, load
 * cells, indicator, two peripherals, deck, approach, foundation, sealing, usage and the weather at
 * the time of the visit. The copy constructor takes the shared fields from a service Device
 * through the base class and adds only Location, so every other field here starts unset. The load
 * cell, peripheral, deck and approach choices each carry a free-text Custom string beside their
 * nullable enum.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.VSC.Models.Device
{
    [Serializable]
    public class VsDevice : CertificateWeighingDevice
    {
        public VsDevice()
        {
        }

        public VsDevice(Common.ArmService.Device device)
            : base(device)
        {
            // Location is the only vehicle-scale field copied here, so the remaining details must
            // be filled in after construction.
            Location = device.Location;
        }

        public string PlatformApprovalNumber { get; set; }

        public LoadCellTypes? LoadCellType { get; set; }
        public string CustomLoadCellType { get; set; }

        public string LoadCellManufacturer { get; set; }
        public string LoadCellModel { get; set; }

        public string IndicatorSerialNumber { get; set; }
        public string IndicatorManufacturer { get; set; }
        public string IndicatorModel { get; set; }
        public string IndicatorApprovalNumber { get; set; }
        /// <summary>
        /// IndicatorCapacity, like PlatformSize, ScaleBlanksAt and MinimumWeight, is kept as text,
        /// so no numeric check or unit conversion happens on it here.
        /// </summary>
        public string IndicatorCapacity { get; set; }
        public string Peripheral1SerialNumber { get; set; }
        public PeripheralTypes? Peripheral1Type { get; set; }
        public string CustomPeripheral1Type { get; set; }
        public string Peripheral1Manufacturer { get; set; }
        public string Peripheral1Model { get; set; }

        public string Peripheral2SerialNumber { get; set; }

        public PeripheralTypes? Peripheral2Type { get; set; }
        public string CustomPeripheral2Type { get; set; }
        public string Peripheral2Manufacturer { get; set; }
        public string Peripheral2Model { get; set; }
        public string PlatformSize { get; set; }
        public PlatformUnitOfMeasures? PlatformUnitOfMeasure { get; set; }

        public DeckMaterials? DeckMaterial { get; set; }
        public string CustomDeckMaterial { get; set; }
        public ApproachMaterials? ApproachMaterial { get; set; }
        public string CustomApproachMaterial { get; set; }

        public FoundationTypes? FoundationType { get; set; }
        public string Location { get; set; }
        public string ScaleBlanksAt { get; set; }

        public string MinimumWeight { get; set; }
        public YesNoOptions? SealedOnArrival { get; set; }
        public YesNoOptions? SealedOnDeparture { get; set; }


        public TrucksPerDayOptions? TrucksPerDay { get; set; }
        public AgeOfScaleOptions? AgeOfScale { get; set; }

        public YesNoOptions? RfiEmiTests { get; set; }

        public string EnvironmentalConditions { get; set; }
        /// <summary>
        /// The weather flags are independent booleans, so several may be set at once, for example
        /// Wind and Rain together.
        /// </summary>
        public bool Calm { get; set; }
        public bool Wind { get; set; }
        public bool Rain { get; set; }
        public bool Snow { get; set; }
        public bool Ice { get; set; }
        public bool Sunny { get; set; }
        /// <summary>
        /// Temperature and its unit are both nullable, so either may be absent without the other.
        /// </summary>
        public int? ApproximateTemperature { get; set; }
        public TemperatureUnitOfMeasures? ApproximateTemperatureUnitOfMeasure { get; set; }

    }
}
