using System;
using System.Collections.Generic;
using NorreRo.Core.Models;

namespace NorreRo.CLV.Models
{
    /// <summary>
    /// The answers an inspection keeps for the next one when the technician asks to retain them,
    /// stored per document type code (Load, Save and Delete of the base). UseInspectionData tells
    /// whether stored answers were found.
    /// </summary>
    [Serializable]
    public class CLVInspectionData : CertificateSpecificationData
    {
        public CLVInspectionData()
        {
            ErrorOfIndicationPoints = new List<CLVSpecificationData.ErrorOfIndicationSpecificationData>();
            StrainLoadTestPoints = new List<CLVSpecificationData.StrainLoadSpecificationData>();
            ErrorOfIndicationStrainTest = new CLVSpecificationData.ErrorOfIndicationStrainTestSpecificationData();
        }

        // Device information
        public DeviceType? DeviceType { get; set; }
        public DeviceSubType? DeviceSubType { get; set; }
        public ProductTypeCodes? ProductTypeCode { get; set; }
        public TypeOfInspection? InspectionType { get; set; }
        public string GEOCode { get; set; }
        public InstallType? InstallType { get; set; }

        // Results
        public TradeSector? TradeSector { get; set; }
        public TradeSector? TradeSubSector { get; set; }
        public DateTime? NextInspectionDate { get; set; }
        public string ORATechIdNumber { get; set; }

        // Establishment
        public string EstablishmentNumber { get; set; }
        public string ORAWorkOrderNumber { get; set; }
        public string SiteContact { get; set; }
        public string ContactTitle { get; set; }
        public string ContactEmail { get; set; }
        public string ContactFax { get; set; }
        public LanguagePreference? LanguagePreference { get; set; }
        public CertDelivery? CertDelivery { get; set; }

        // Repeatability
        public int NumberOfRepeatabilityTestPoints { get; set; }
        public double RepeatabilityTestLoad { get; set; }

        // Eccentricity of a non-vehicle device
        public double EccentricityTestLoad { get; set; }
        public string EccentricityPlatterShape { get; set; }

        // Eccentricity of a vehicle device
        public bool EccentricitryVSC { get; set; }
        public bool EccentricitySinglePlatform { get; set; }
        public bool EccentricityUseSections { get; set; }
        public bool EccentricityUseMidSpans { get; set; }
        public bool EccentricityUseIndividualLoadCells { get; set; }
        public int EccentricityNumberOfEccentricitySections1 { get; set; }
        public int EccentricityNumberOfEccentricitySections2 { get; set; }
        public int EccentricityNumberOfEccentricitySections3 { get; set; }
        public double EccentricityVSCTestLoad { get; set; }

        /// <summary> A vehicle device's error-of-indication and strain load points. </summary>
        public List<CLVSpecificationData.ErrorOfIndicationSpecificationData> ErrorOfIndicationPoints { get; set; }
        public List<CLVSpecificationData.StrainLoadSpecificationData> StrainLoadTestPoints { get; set; }

        /// <summary> A non-vehicle device's combined error-of-indication and strain test. </summary>
        public CLVSpecificationData.ErrorOfIndicationStrainTestSpecificationData ErrorOfIndicationStrainTest { get; set; }
    }
}
