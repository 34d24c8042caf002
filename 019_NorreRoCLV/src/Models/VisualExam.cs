
/*
 * Records a visual examination checklist as nullable enum answers, one per question, which
 * ClearTest can reset together.
 */
namespace NorreRo.CLV.Models
{
    public class VisualExam
    {
        public YesNoOptions? AccessToPit { get; set; }
        public YesNoOptions? DeviceLevel { get; set; }
        public YesNoNAOptions? LeversSTP7 { get; set; }
        public YesNoOptions? ProtectedSTP7 { get; set; }
        public YesNoOptions? ApproachDepartureSTP7 { get; set; }
        public YesNoNAOptions? AdjustSTP30 { get; set; }
        public YesNoNAOptions? ScaleMarksSTP30 { get; set; }
        public YesNoNAOptions? WordsSTP5 { get; set; }
        public YesNoOptions? ReturnToZeroSTP25 { get; set; }
        public PassFail? DisplaySTP5 { get; set; }
        public YesNoOptions? DisplayIndicationSTP5 { get; set; }
        public YesNoNAPending? PrinterPresent { get; set; }
        public YesNoNAOptions? PositionedSTP7 { get; set; }
        public PassFailPending? RegisterTapeSTP6 { get; set; }
        public YesNoPending? PrinterValuesSTP6 { get; set; }
        public YesNoPending? PrintNewTicket { get; set; }
        public YesNoOptions? ReceivingElement { get; set; }
        public YesNoPending? MarkingPermanent { get; set; }

        /// <summary>
        /// Sets every answer back to null, the same state as a new instance; a property added to
        /// the class must be added here too, or its value will survive a reset.
        /// </summary>
        public void ClearTest()
        {
            AccessToPit = null;
            DeviceLevel = null;
            LeversSTP7 = null;
            ProtectedSTP7 = null;
            ApproachDepartureSTP7 = null;
            AdjustSTP30 = null;
            ScaleMarksSTP30 = null;
            WordsSTP5 = null;
            ReturnToZeroSTP25 = null;
            DisplaySTP5 = null;
            DisplayIndicationSTP5 = null;
            PrinterPresent = null;
            PositionedSTP7 = null;
            RegisterTapeSTP6 = null;
            PrinterValuesSTP6 = null;
            PrintNewTicket = null;
            ReceivingElement = null;
            MarkingPermanent = null;
        }
    }
}
