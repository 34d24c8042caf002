/*
 * Base for the extra procedure on a certificate; the factory returns the static or dynamic
 * subclass by device kind, and the XmlInclude attributes let the XML serializer write either
 * subtype. The status is derived from one pass/fail/N.A. answer.
 */
using System.Xml.Serialization;
using NorreRo.Core.Reporting;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Dimensioning.Model
{
    [XmlInclude(typeof(StaticAdditionalTestingProcedure))]
    [XmlInclude(typeof(DynamicAdditionalTestingProcedure))]
    public class AdditionalTestingProcedure
    {
        public static AdditionalTestingProcedure InitializeAdditionalTestingProcedure(bool isStaticDevice)
        {
            if (isStaticDevice)
                return new StaticAdditionalTestingProcedure();

            return new DynamicAdditionalTestingProcedure();
        }

        [CollectData("AdditionalTestingProcedures", "Additional Testing Procedure", "ConfirmMultipleBoxReading", "Confirm Multiple Box Reading")]
        public PassFailNaOption ConfirmMultipleBoxReading { get; set; }
        
        public virtual IndicationResult TestProcedureStatus
        {
            get
            {
                // Only an explicit Fail gives Failed; Pass and N.A. both count as Passed, and the
                // setter discards any value.
                return ConfirmMultipleBoxReading == PassFailNaOption.Fail
                    ?  IndicationResult.Failed
                    : IndicationResult.Passed;
            }
            set { }
        }
    }
}
