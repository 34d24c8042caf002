/*
 * One entry of reference burette data: an order number, a volume percentage, a certified volume
 * and its unit, each written as an XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public class ReferenceBuretteEquipmentDetail
    {
        #region [ Constructors ] ============================================================================

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public ReferenceBuretteEquipmentDetail()
        {
        }

        /// <summary>
        /// Stores the four values as given, with no range or unit check.
        /// </summary>
        public ReferenceBuretteEquipmentDetail(int order, double volumePercentage, double certifiedVolume, string unitOfMeasure)
        {
            Order = order;
            VolumePercentage = volumePercentage;
            CertifiedVolume = certifiedVolume;
            UnitOfMeasure = unitOfMeasure;
        }

        #endregion [ Constructors ] =========================================================================

        #region [ Properties ] ==============================================================================

        /// <summary>
        /// Because all four values are attributes, each detail serializes as a single element that
        /// has no child content.
        /// </summary>
        [XmlAttribute()]
        public int Order { get; set; }
        [XmlAttribute()]
        public double VolumePercentage { get; set; }
        [XmlAttribute()]
        public double CertifiedVolume { get; set; }
        [XmlAttribute()]
        public string UnitOfMeasure { get; set; }

        #endregion [ Properties ] ===========================================================================
    }
}
