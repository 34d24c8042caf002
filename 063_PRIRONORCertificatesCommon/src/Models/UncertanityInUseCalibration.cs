/*
 * Marks one in-use load range, identified by order and minimum and maximum load, that holds
 * uncertainty components.
 */
namespace PRIRONOR.Certificates.Common.Models
{
    using System;
    using System.Xml.Serialization;

    using PRIRONOR.Certificates.Common.Utils;

    [Serializable]
    public class UncertanityInUseCalibration : UncertanityCalibration
    {
        public double MaxLoadValue { get; set; }

        public double MinLoadValue { get; set; }

        #region c'tor
        public UncertanityInUseCalibration()
        {
        }

        public UncertanityInUseCalibration(int order, double minLoad, double maxLoad) : base(order)
        {
            MaxLoadValue = maxLoad;
            MinLoadValue = minLoad;
        }
        #endregion

        /// <summary>
        /// Matches when the order is equal, MinLoadValue approximately equals filter.MinValue and
        /// MaxLoadValue approximately equals filter.Load. The outcome for a null MinValue is
        /// decided inside the AlmostEqual overload from Utils.
        /// </summary>
        public override bool MatchComponent(UncertanityFilter filter)
        {
            return base.MatchComponent(filter) &&
                   MinLoadValue.AlmostEqual(filter.MinValue) &&
                   MaxLoadValue.AlmostEqual(filter.Load);
        }
    }
}
