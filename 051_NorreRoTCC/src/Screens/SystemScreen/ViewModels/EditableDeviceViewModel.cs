using System;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.TCC.Screens.SystemScreen.ViewModels
{
    /// <summary>
    /// One device row of a group: the device chosen for it among the available devices.
    /// </summary>
    public class EditableDeviceViewModel : ViewModel
    {
        private bool _isDisposed;

        public EditableDeviceViewModel(AvailableDevice device, ComponentType componentType, SystemScreenTranslations translations)
        {
            ComponentType = componentType;
            SelectedItem = new ViewModelPropertyEx<AvailableDevice>(device ?? throw new ArgumentNullException(nameof(device)), _ => true, translations);
        }

        public ComponentType ComponentType { get; }

        public ViewModelPropertyEx<AvailableDevice> SelectedItem { get; }

        /// <summary> The id of the chosen device; 0 while no device is chosen. </summary>
        public long Id => SelectedItem.Value?.Id ?? 0;

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    SelectedItem.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
