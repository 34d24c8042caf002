/*
 * Holds a thermometer's calibration table. It converts between the XML string kept in
 * Equipment.Details and a list of Detail rows whose values are NumberDisplay objects. The
 * constructors do not fill Details, so a caller first runs LoadDetails or assigns Details, and
 * GetSaveableEquipment then serializes the list back into the saved record. The class derives
 * directly from EquipmentBase and is not one of the types built by TitratorEquipmentFactory.
 */
namespace PRIRONOR.Certificates.Common.Models
{
    using System;
    using System.Xml;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using PRIRONOR.Certificates.Common.ArmService;
    using PRIRONOR.Certificates.Common.Utils;

    [Serializable]
    public class ThermometerEquipment : EquipmentBase
    {
        #region constructor
        public ThermometerEquipment()
        {
        }

        public ThermometerEquipment(Equipment dataEntity) 
            : base(dataEntity)
        {
        }
        #endregion constructor

        #region public interface
        #region public fields
        [XmlArray("ThermometerDetails")]
        public List<Detail> Details { get; set; }
        #endregion public fields

        #region public methods
        /// <summary>
        /// Parses the XML held in DataEntity.Details and rebuilds the row list, replacing any list
        /// already held in Details.
        /// </summary>
        public void LoadDetails()
        {
            var serializer = new XmlDocument();
            serializer.LoadXml(DataEntity.Details);

            ThermometerDetails details = serializer.Deserialize<ThermometerDetails>();

            // With no rows in the XML, Details becomes an empty list. A value whose Specified flag
            // is false is passed to the NumberDisplay conversion as a null double, not as the
            // stored 0.
            Details = details.Items == null 
                ? new List<Detail>() 
                : details.Items.Select(
                    x => new Detail
                    {
                        Order = x.Order,
                        Nominal = (NumberDisplay)x.Nominal,
                        Conventional = (NumberDisplay)(x.ConventionalSpecified ? x.Conventional : (double?)null),
                        Deviation = (NumberDisplay)(x.DeviationSpecified ? x.Deviation : (double?)null),
                        Uncertainty = (NumberDisplay)(x.UncertaintySpecified ? x.Uncertainty : (double?)null)
                    }).ToList();
        }

        /// <summary>
        /// Reverses LoadDetails. Details must be non-null because its Count sizes the array.
        /// </summary>
        public override Equipment GetSaveableEquipment()
        {
            var result = base.GetSaveableEquipment();

            ThermometerDetails details = new ThermometerDetails
            {
                Items = new ThermometerDetail[Details.Count]
            };

            for (int index = 0; index < Details.Count; index++)
            {
                // A NumberDisplay that is null, or whose Actual has no value, is written as 0 with
                // its Specified flag false. For example, a missing Deviation yields Deviation 0
                // and DeviationSpecified false, so it loads back as null. Order is copied as it
                // stands rather than taken from the list index.
                ThermometerDetail detail = new ThermometerDetail
                {
                    Nominal = (double)Details[index].Nominal,
                    Conventional = Details[index].Conventional != null ? Details[index].Conventional.ActualValue : 0,
                    ConventionalSpecified = Details[index].Conventional != null && Details[index].Conventional.Actual.HasValue,
                    Deviation = Details[index].Deviation != null ? Details[index].Deviation.ActualValue : 0,
                    DeviationSpecified = Details[index].Deviation != null && Details[index].Deviation.Actual.HasValue,
                    Uncertainty = Details[index].Uncertainty != null ? Details[index].Uncertainty.ActualValue : 0,
                    UncertaintySpecified = Details[index].Uncertainty != null && Details[index].Uncertainty.Actual.HasValue,
                    Order = Details[index].Order
                };

                details.Items[index] = detail;
            }

            // The serialized table replaces whatever Details text the base class put in the
            // record.
            result.Details = details.Serialize().InnerXml;

            return result;
        }
        #endregion public methods
        #endregion public interface

        #region nested classes
        /// <summary>
        /// The XmlType name makes each list item serialize as a ThermometerDetail element inside
        /// the ThermometerDetails array element.
        /// </summary>
        [Serializable]
        [XmlType("ThermometerDetail")]
        public class Detail
        {
            #region constructor
            public Detail()
            {
            }
            #endregion constructor

            #region properties
            public int Order { get; set; }

            public NumberDisplay Nominal { get; set; }

            public NumberDisplay Conventional { get; set; }

            public NumberDisplay Deviation { get; set; }

            public NumberDisplay Uncertainty { get; set; }
            #endregion properties
        }
        #endregion nested classes
    }
}
