namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Device
{
    public sealed class DeviceLocationDataModel
    {
        public string Building { get; set; }

        public string Floor { get; set; }

        public string Room { get; set; }

        public string LocationNotes { get; set; }
    }
}
