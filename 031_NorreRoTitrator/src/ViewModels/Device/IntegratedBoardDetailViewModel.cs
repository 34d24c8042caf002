/*
 * Edits one integrated board entry of a titrator. The base class stores the board type as the enum
 * name string, and ToModel parses it back. The type is always required, and chip id and firmware
 * are required whenever the board is enabled.
 */
using System;
using NorreRo.Core.Common;

namespace NorreRo.Titrator.ViewModels.Device
{
    [Serializable]
    public class IntegratedBoardDetailViewModel : BaseDeviceConfigurationDetailViewModel
    {
        public IntegratedBoardDetailViewModel(TitratorBaseViewModel parentViewModel, PRIRONOR.Certificates.Titrator.Models.IntegratedBoardDetail detail) :
            base(parentViewModel, detail.ChipId, detail.IntegratedBoardType.ToString(), detail.FirmwareVersion, detail.Enabled)
        {
        }

        private IntegratedBoardDetailViewModel(IntegratedBoardDetailViewModel other) : base(other)
        {
        }

        /// <summary>
        /// The expression evaluates to the same value as IsEnabled, so ChipId does not change the
        /// result. ChipIdRequired below behaves the same way with FirmwareVersion.
        /// </summary>
        public override bool FirmwareVersionRequired => IsEnabled || (!string.IsNullOrWhiteSpace(ChipId) && IsEnabled);

        public override bool ChipIdRequired => IsEnabled || (!string.IsNullOrWhiteSpace(FirmwareVersion) && IsEnabled);

        public override bool TypeRequired => true;

        public override string SelectedTypeVaidationMessageKey => "";

        public override object Clone()
        {
            return new IntegratedBoardDetailViewModel(this);
        }

        public PRIRONOR.Certificates.Titrator.Models.IntegratedBoardDetail ToModel()
        {
            // Enum.Parse is case-sensitive and throws if SelectedType is null or is not an
            // IntegratedBoardType name. Values set by the constructor's ToString() round-trip
            // unchanged.
            return new PRIRONOR.Certificates.Titrator.Models.IntegratedBoardDetail((PRIRONOR.Certificates.Titrator.Models.IntegratedBoardType)Enum.Parse(typeof(PRIRONOR.Certificates.Titrator.Models.IntegratedBoardType), SelectedType), IsEnabled, ChipId, FirmwareVersion);
        }
    }

    public class IntegratedBoardDetailViewModelValidator : BaseDeviceConfigurationDetailViewModelValidator<IntegratedBoardDetailViewModel>
    {
        public IntegratedBoardDetailViewModelValidator()
        {
        }
    }
}
