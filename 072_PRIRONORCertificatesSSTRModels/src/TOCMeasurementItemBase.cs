/*
 * Empty common base for measurement items. Its XmlInclude list lets base-typed lists write all
 * three item types.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.SSTR.Models
{
    [Serializable]
    [XmlInclude(typeof(TOCMeasurementItem))]
    [XmlInclude(typeof(TOCMeasurementItem5000TOCi))]
    [XmlInclude(typeof(TOCMeasurementItem6000TOCi))]
    public class TOCMeasurementItemBase
    {
    }
}
