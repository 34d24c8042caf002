namespace PRIRONOR.Certificates.Common.Models
{
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;

    /// <summary>
    /// Subclasses listed in XmlInclude serialize polymorphically inside the lists of
    /// UncertanityComponents.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(UncertanityInUseCalibration))]
    [XmlInclude(typeof(UncertanityAtCalibration))]
    public abstract class UncertanityCalibration
    {
        public int Order { get; set; }

        [XmlArray("Components")]
        [XmlArrayItem("Component")]
        public List<UncertanityComponent> TestPoints { get; set; }

        #region c'tor
        public UncertanityCalibration()
        {
            // TestPoints is never null after construction; it is written as Components/Component.
            TestPoints = new List<UncertanityComponent>();
        }

        public UncertanityCalibration(int order) : this()
        {
            Order = order;
        }
        #endregion

        public virtual bool MatchComponent(UncertanityFilter filter)
        {
            // A null filter never matches.
            return filter != null && Order == filter.Order;
        }
    }
}
