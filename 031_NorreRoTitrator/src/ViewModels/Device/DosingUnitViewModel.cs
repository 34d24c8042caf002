/*
 * Wraps a titrator dosing unit model for editing and turns it back into a model with ToModel. The
 * base class holds the chip id, firmware version and enabled state, and this class adds the serial
 * number. The validator adds a serial-number rule of 1 to 20 characters on top of the base detail
 * rules.
 */
using NorreRo.Core.Common;
using ISFS.WPF.Core.DataModels;
using FluentValidation;

namespace NorreRo.Titrator.ViewModels.Device
{
    public sealed class DosingUnitViewModel : BaseDeviceConfigurationDetailViewModel
    {
        private string _serialNumber;

        /// <summary>
        /// Null is passed as the type because a dosing unit has no selectable type, which matches
        /// TypeRequired being false.
        /// </summary>
        public DosingUnitViewModel(TitratorBaseViewModel parentViewModel, PRIRONOR.Certificates.Titrator.Models.DosingUnit dosingUnit) :
            base(parentViewModel, dosingUnit.ChipId, null, dosingUnit.FirmwareVersion, dosingUnit.Enabled)
        {
            SerialNumber = dosingUnit.SerialNumber;
        }

        private DosingUnitViewModel(DosingUnitViewModel other) : base(other)
        {
            SerialNumber = other.SerialNumber;
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set
            {
                _serialNumber = value;
                // The notification is raised on every set, even when the value is unchanged.
                RaisePropertyChanged(() => SerialNumber);
            }
        }

        public override bool FirmwareVersionRequired => true;

        public override bool ChipIdRequired => true;

        public override bool TypeRequired => false;

        public override string SelectedTypeVaidationMessageKey => "";

        public override object Clone()
        {
            return new DosingUnitViewModel(this);
        }

        public PRIRONOR.Certificates.Titrator.Models.DosingUnit ToModel()
        {
            return new PRIRONOR.Certificates.Titrator.Models.DosingUnit(SerialNumber, FirmwareVersion, ChipId, IsEnabled);
        }
    }

    public class DosingUnitViewModelValidator : BaseDeviceConfigurationDetailViewModelValidator<DosingUnitViewModel>
    {
        public DosingUnitViewModelValidator()
        {
            RuleFor(x => x.SerialNumber).Must((vm, p) =>
            {
                // Null is treated as empty, so a missing serial number fails the one-character
                // minimum. For example, "" fails and a 21-character value fails.
                return (p ?? "").Length >= 1 && (p ?? "").Length <= 20;
            }).WithMessage("DosingUnitSerialNumberValidation");
        }
    }
}
