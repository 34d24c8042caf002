/*
 * Pairs one ValueChangeReason with its display label, so the list can show the text and hand back
 * the enum value once it is chosen.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.AuditabilityDialog.ViewModel
{
    public class ValueChangeReasonViewModel
    {
        public ValueChangeReason Reason { get; }
        
        public IChangeableString Name { get; }

        public ValueChangeReasonViewModel(ValueChangeReason reason, IChangeableString name)
        {
            Reason = reason;
            Name = name;
        }
    }
}
