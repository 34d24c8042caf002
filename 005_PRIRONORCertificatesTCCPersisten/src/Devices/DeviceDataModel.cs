namespace PRIRONOR.Certificates.TCC.Persistence.Models.Devices
{
    /// <summary>
    /// This abstract class contains the information of each of the Devices under test.
    /// </summary>
    public abstract class DeviceDataModel : ComponentDataModel
    {
        /// <summary>
        /// Numeric identifier, separate from the Guid ComponentId in the base class.
        /// </summary>
        public long DeviceId { get; set; }
        public string ModelName { get; set; }
        public string AssetNumber { get; set; }
        public string Manufacturer { get; set; }
        /// <summary>
        /// Null until a selection has been assigned.
        /// </summary>
        public TestSelectionDataModel TestSelection { get; set; }
        /// <summary>
        /// True once the as-found stage has been completed.
        /// </summary>
        public bool IsAsFoundCompleted { get; set; }
    }
}
