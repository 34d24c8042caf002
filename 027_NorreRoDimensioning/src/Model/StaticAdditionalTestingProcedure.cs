/*
 * Extends an additional testing procedure with a ConfirmNoObject check that feeds into the overall
 * procedure status.
 */
namespace NorreRo.Dimensioning.Model
{
    using System;

    using NorreRo.Core.Reporting;

    using PRIRONOR.Certificates.Common.Models;

    public class StaticAdditionalTestingProcedure : AdditionalTestingProcedure
    {
        #region The Properties

        [CollectData("AdditionalTestingProcedures", "Additional Testing Procedure", "ConfirmNoObject", "Confirm No Object")]
        public PassFailNaOption ConfirmNoObject { get; set; }

        public override IndicationResult TestProcedureStatus
        {
            get
            {
                  // Maps a Fail check to Fail and anything else to Pass, then keeps the
                  // numerically larger of that and the base status, following IndicationResult's
                  // ordering.
                  return (IndicationResult)Math.Max((int)(this.ConfirmNoObject == PassFailNaOption.Fail ? IndicationResult.Fail : IndicationResult.Pass), (int)base.TestProcedureStatus);
            }
            set
            {
                base.TestProcedureStatus = value;
            }
        }

        #endregion The Properties
    }
}
