/*
 * Report state for the DCSR step: device type, contact info, result sets and flags, with the
 * loaded specification kept out of XML. Saving copies the report's device type and contact into
 * the specification and then saves it.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DCSR.Interfaces;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DCSR.Models
{
    [Serializable()]
    public class Report
    {
        private const string DCSR_CODE = "DCSR";
        public bool DisplayPrintout { get; set; }
        public bool Skipped { get; set; }
        public bool SetDefaultAnswers { get; set; }
        [XmlIgnore]        
        public bool DefaultAnswersPopupShown { get; set; }
        public DeviceType? DeviceType { get; set; }


        public List<ResultSet> ResultSets { get; set; }
        public CustomerContactInfo CustomerContactInfo { get; set; }
        [XmlIgnore]
        public IDcsrSpecificationData Specification { get; set; }
        
        [XmlIgnore]
        public List<DeviceQuestions> AllQuestions { get; set; }
        /// <summary>
        /// Fields are copied into a new contact object, but the Positions list reference is shared
        /// with the report.
        /// </summary>
        public virtual void StoreSpecificationData()
        {
            // A null device type or contact leaves the specification's value as it was.
            if (DeviceType!=null)
                Specification.DeviceType = DeviceType.Value;
            if (CustomerContactInfo != null)
                Specification.CustomerContactInfo = new CustomerContactInfo
                {
                    Phone = CustomerContactInfo.Phone,
                    Email = CustomerContactInfo.Email,
                    CustomerContact = CustomerContactInfo.CustomerContact,
                    Positions = CustomerContactInfo.Positions
                };
        }

        /// <summary>
        /// Specification must be loaded or set first; it is null otherwise.
        /// </summary>
        public void SaveSpecification()
        {
            StoreSpecificationData();
            Specification.Save();
        }

        public void LoadSpecification(ICertificateDevice device)
        {
            Specification = SpecificationData.Load<DcsrSpecificationData>(device, DCSR_CODE);
        }
    }
}
