/*
 * Represents one selectable device, identified by its serial number. An empty serial marks the
 * shared Empty placeholder, which stays enabled whatever its selection state.
 */
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BurCalCert.Screens.Device.ViewModels.Details
{
    public class AvailableDevice : ViewModel
    {
        public AvailableDevice(string serialNumber)
        {
            SerialNumber = serialNumber;
        }

        public string SerialNumber { get; protected set; }

        public string Model { get; }

        public ViewModelProperty<bool> IsSelected { get; }

        /// <summary>
        /// A non-empty entry is enabled only while its selection flag is false.
        /// </summary>
        public bool IsEnabled => this.IsEmpty || !(bool)this.IsSelected;

        public bool IsEmpty => string.IsNullOrEmpty(this.SerialNumber);

        public static readonly AvailableDevice Empty = new AvailableDevice(string.Empty);
    }
}
