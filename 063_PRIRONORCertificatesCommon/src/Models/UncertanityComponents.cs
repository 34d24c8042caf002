/*
 * Root holder of uncertainty data, with at-calibration test points and in-use ranges as separate
 * lists. Items are written as TestPoint and Range elements inside the AtCalibration and InUse
 * array elements. Both lists start empty, so callers can add to them without a null check.
 */
namespace PRIRONOR.Certificates.Common.Models
{
    using System;
    using System.Xml.Serialization;
    using System.Linq.Expressions;
    using System.Collections.Generic;

    [Serializable]
    public class UncertanityComponents
    {
        [XmlArray("AtCalibration")]
        [XmlArrayItem("TestPoint")]
        public List<UncertanityCalibration> AtCalibration { get; set; }

        [XmlArray("InUse")]
        [XmlArrayItem("Range")]
        public List<UncertanityCalibration> InUse { get; set; }

        #region c'tor

        public UncertanityComponents()
        {
            AtCalibration = new List<UncertanityCalibration>();
            InUse = new List<UncertanityCalibration>();
        }
        #endregion
    }
}
