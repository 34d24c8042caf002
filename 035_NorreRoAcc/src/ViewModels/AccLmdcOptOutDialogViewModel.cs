using MediatR;
using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcOptOutDialog;
using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcOptOutDialog.ViewModel;
using NorreRo.CommonUi.Services.Screens;
using PRIRONOR.Certificates.ACC.Models.OrphanData;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Acc.ViewModels
{
    /// <summary>
    /// The LMDC opt-out dialog of an ACC certificate: the operator picks one of ACC's capture method
    /// change reasons.
    /// </summary>
    public class AccLmdcOptOutDialogViewModel : LmdcOptOutDialogViewModel<CaptureMethodChangeReasonEnum>
    {
        public AccLmdcOptOutDialogViewModel(LmdcOptOutDialogTranslations translations, IMediator mediator,
            IReasonDescriptions<CaptureMethodChangeReasonEnum, IChangeableString> descriptions)
            : base(translations, mediator, descriptions)
        {
        }
    }
}
