/*
 * Popup that asks which kind of device a report is for, or lets the user skip the report. Each
 * device command closes the popup and asks the start view model to create a report for its
 * `DeviceType`. It then raises the static `DeviceTypeChanged` event. The three example lists hold
 * translated names to show next to each choice. Translation lookups go through the start view
 * model's `TranslationName`.
 */
using NorreRo.Core.Common;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DCSR.Models;

using ISFS.WPF.Core;

using System.Collections.Generic;
using System.Windows.Input;

namespace NorreRo.Core.ViewModels.Dcsr
{
    public class DcsrReportPopUpViewModel<TCertificate>
        : PopupBaseViewModel
        where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
        /// <summary>
        /// Static, so a subscriber hears the event from any popup instance, not just one.
        /// </summary>
        public static event DcsrDeviceTypeChangedDelegate DeviceTypeChanged;
        private readonly IDcsrStartBaseViewModel _model;
        private List<string> _starndardIndustrialDevices;
        private List<string> _vehiclelDevices;
        private List<string> _oemDevices;

        public DcsrReportPopUpViewModel(IDcsrStartBaseViewModel model)
            : base(true, "SvcRecsPrompt")
        {
            // The empty handler means the event always has at least one subscriber, so the
            // `DeviceTypeChanged()` calls in the commands never run on a null delegate.
            DeviceTypeChanged += () =>
            {
		    };

            _model = model;
            // Each entry is looked up by the enum name plus `_DeviceTypeExample`.
            _starndardIndustrialDevices = new List<string> { 
                GetExampleName(DeviceTypeExampleEnum.BenchScale),
                GetExampleName(DeviceTypeExampleEnum.FloorScale),
                GetExampleName(DeviceTypeExampleEnum.CombiBenchScale),
                GetExampleName(DeviceTypeExampleEnum.CombiFloorScale)
            };
            _vehiclelDevices = new List<string> { GetExampleName(DeviceTypeExampleEnum.TruckScale) };
            _oemDevices = new List<string> { GetExampleName(DeviceTypeExampleEnum.TankWMScale) };
        }

        /// <summary>
        /// The key is the enum member's name plus `_DeviceTypeExample`.
        /// </summary>
        private string GetExampleName(DeviceTypeExampleEnum deviceTypeExample)
        {
            return Translations[deviceTypeExample.ToString() + "_DeviceTypeExample"];
        }

        public ICommand StarndardIndustrialDeviceCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // The popup closes before the report is created, and the event is raised only
                    // after creation returns.
                    Close();
                    _model.CreateDcsrReport(DeviceType.StandardIndustrial);
                    DeviceTypeChanged();
                });
            }
        }

        public ICommand VehicleDeviceCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Close();
                    _model.CreateDcsrReport(DeviceType.Vehicle);
                    DeviceTypeChanged();
                });
            }
        }

        public ICommand OemCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Close();
                    _model.CreateDcsrReport(DeviceType.OEM);
                    DeviceTypeChanged();
                });
            }
        }

        /// <summary>
        /// Skipping raises no `DeviceTypeChanged` event.
        /// </summary>
        public ICommand SkipReportCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Close();
                    _model.SkipDcsrReport();
                });
            }
        }

        public override string TranslationName
        {
            get
            {
                return _model.TranslationName;
            }
        }

        public List<string> StarndardIndustrialDevices
        {
            get
            {
                return _starndardIndustrialDevices;
            }
        }

        public List<string> VehiclelDevices
        {
            get
            {
                return _vehiclelDevices;
            }
        }

        public List<string> OemDevices
        {
            get
            {
                return _oemDevices;
            }
        }

        /// <summary>
        /// Each read returns a new command with an empty action.
        /// </summary>
        public override DelegateCommand CancelCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                });
            }
        }

    }
}
