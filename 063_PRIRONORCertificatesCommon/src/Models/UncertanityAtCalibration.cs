/*
 * Marks one at-calibration test point, identified by order and load, that holds uncertainty
 * components.
 */
namespace PRIRONOR.Certificates.Common.Models
{
    using System;
    using System.Xml.Serialization;

    using PRIRONOR.Certificates.Common.Utils;

    [Serializable]
    public class UncertanityAtCalibration : UncertanityCalibration
    {
        [XmlElement("LoadValue")] // NOTE: historic naming...
        public double Load { get; set; }

        #region c'tor
        public UncertanityAtCalibration()
        {
        }

        public UncertanityAtCalibration(int order, double load)
        {
            Order = order;
            Load = load;
        }
        #endregion

        /// <summary>
        /// Matches when the base order check passes and Load is approximately equal to filter.Load,
        /// using AlmostEqual from Utils.
        /// </summary>
        public override bool MatchComponent(UncertanityFilter filter)
        {
            return base.MatchComponent(filter) && Load.AlmostEqual(filter.Load);
        }
    }
}
