using System;
using System.Collections.Generic;
using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcOptOutDialog;
using NorreRo.CommonUi.Services.Screens;
using PRIRONOR.Certificates.ACC.Models.OrphanData;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Acc.ViewModels
{
    /// <summary>
    /// The translated text of each reason an ACC operator may give for opting out of LMDC (None is
    /// no reason and is not offered).
    /// </summary>
    public class AccCaptureMethodChangeReasonDescriptions : IReasonDescriptions<CaptureMethodChangeReasonEnum, IChangeableString>
    {
        private readonly LmdcOptOutDialogTranslations _translations;

        public AccCaptureMethodChangeReasonDescriptions(LmdcOptOutDialogTranslations translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        public IEnumerable<(CaptureMethodChangeReasonEnum reason, IChangeableString description)> GetDescriptions()
        {
            yield return (CaptureMethodChangeReasonEnum.DeviceConnectionPortUnaccessible, ChangeableString.Create(_translations, x => x.DeviceConnectionPortUnaccessible));
            yield return (CaptureMethodChangeReasonEnum.LmdcNotSupported, ChangeableString.Create(_translations, x => x.LmdcNotSupported));
            yield return (CaptureMethodChangeReasonEnum.NonMtDevice, ChangeableString.Create(_translations, x => x.NonMtDevice));
        }
    }
}
