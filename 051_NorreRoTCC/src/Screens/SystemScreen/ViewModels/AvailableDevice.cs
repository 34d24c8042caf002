namespace NorreRo.TCC.Screens.SystemScreen.ViewModels
{
    /// <summary>
    /// A device of the registry that can be chosen for the system; the entry without an id stands for "no device".
    /// </summary>
    public class AvailableDevice
    {
        public AvailableDevice(long id, string serialNumber, string model)
        {
            Id = id;
            SerialNumber = serialNumber;
            Model = model;
        }

        public long Id { get; }

        public string SerialNumber { get; }

        public string Model { get; }

        public bool IsEmpty => Id <= 0;

        public static readonly AvailableDevice Empty = new AvailableDevice(0, string.Empty, string.Empty);
    }
}
