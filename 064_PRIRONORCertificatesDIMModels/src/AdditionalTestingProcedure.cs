/*
 * Holds the multiple-box-reading check shared by static and dynamic additional testing procedures
 * and reduces it to a pass or fail status. The factory picks the subclass from the device kind.
 * The XmlInclude attributes let the XML serializer write and read either subclass through this
 * base type.
 */
using System;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.Reporting;

namespace PRIRONOR.Certificates.DIM.Models
{
    [Serializable]
    [XmlInclude(typeof(StaticAdditionalTestingProcedure))]
    [XmlInclude(typeof(DynamicAdditionalTestingProcedure))]
    public class AdditionalTestingProcedure
    {
        [CollectData("AdditionalTestingProcedures",
                     "Additional Testing Procedure",
                     "ConfirmMultipleBoxReading",
                     "Confirm Multiple Box Reading")]
        public PassFailNaOption ConfirmMultipleBoxReading { get; set; }

        public virtual IndicationResult TestProcedureStatus
        {
            // Only an explicit Fail fails, so Pass and not-applicable both count as Pass, and
            // subclasses may override this.
            get { return ConfirmMultipleBoxReading == PassFailNaOption.Fail ? IndicationResult.Fail : IndicationResult.Pass; }
            set { }
        }

        public static AdditionalTestingProcedure InitializeAdditionalTestingProcedure(bool isStaticDevice)
        {
            // The cast gives both branches of the conditional the base type.
            return isStaticDevice ? (AdditionalTestingProcedure)new StaticAdditionalTestingProcedure() : new DynamicAdditionalTestingProcedure();
        }
    }
}
