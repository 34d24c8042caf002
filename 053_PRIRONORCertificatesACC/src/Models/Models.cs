/*
 * Holds the serializable certificate sections for signatures, superscript markers, temperature
 * runs with their SmartCal sub-runs, and measurement and range uncertainty. Most classes are
 * property bags whose constructors create their NumberDisplay children and lists up front, so
 * those are non-null on a new object. As-found/as-left pairs reuse one type under distinct XML
 * element names. Only a few members compute anything: SuperScriptSettings numbers its markers from
 * an AccCertificate, the SmartCal classes convert to specification objects, and
 * UncertaintyRangeValue converts itself to drawing input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using DataModels = PRIRONOR.Certificates.Common.DataModels;
using DrawingInput = PRIRONOR.ISFS.Drawings.Contracts.Input;

namespace PRIRONOR.Certificates.ACC.Models
{
    [Serializable]
    public class SignatureSettings
    {
        /// <summary>
        /// XmlSerializer needs a parameterless constructor; an object built this way starts with
        /// DisplaySignature false and null strings.
        /// </summary>
        public SignatureSettings(){}
        public SignatureSettings(bool displaySignature, string signatory, string signatureImage)
        {
            DisplaySignature = displaySignature;
            Signatory = signatory;
            SignatureImage = signatureImage;
        }
        public bool DisplaySignature { get; set; }
        public string Signatory { get; set; }
        public string SignatureImage { get; set; }
    }

    [Serializable]
    public class SuperScriptSettings
    {
        /// <summary>
        /// Indexed by marker number, so index 1 is "¹" and so on; the constructor below only ever
        /// reads indexes 1 to 3.
        /// </summary>
        static readonly List<string> SuperScripts = new List<string>{"⁰", "¹", "²", "³", "⁴", "⁵", "⁶", "⁷", "⁸", "⁹", "¹⁰"};

        /// <summary>
        /// Public parameterless constructor for XmlSerializer, with every marker null. Computed
        /// markers come only from CreateSuperScriptSettings.
        /// </summary>
        public SuperScriptSettings()
        {
        }

        /// <summary>
        /// Numbers the markers in a fixed order: point outside scope, then error-of-indication load
        /// outside scope, then CMC, counting only the flags that are set. For example, with the
        /// first flag false and the other two true, superScriptNum goes 0, 1, 2, so the load marker
        /// is "¹" and the CMC marker is "²". With all three set, they are "¹", "²" and "³".
        /// </summary>
        private SuperScriptSettings(bool isAccredited, bool markPointasOutsideAccreditationScope, bool cmcApplied, bool anyEoITestLoadOutsideAccreditationCode)
        {
            // Without accreditation every marker stays null, whatever the other flags say.
            if (!isAccredited) return;

            var superScriptNum = Convert.ToInt32(markPointasOutsideAccreditationScope);
            if (markPointasOutsideAccreditationScope)
            {
                PointOutsideAccreditationScope = SuperScripts[superScriptNum];
            }

            superScriptNum += Convert.ToInt32(anyEoITestLoadOutsideAccreditationCode);
            if (anyEoITestLoadOutsideAccreditationCode)
            {
                EoITestLoadOutsideAccreditationSope = SuperScripts[superScriptNum];
            }

            superScriptNum += Convert.ToInt32(cmcApplied);
            if (cmcApplied)
            {
                CmcApplied = SuperScripts[superScriptNum];
            }
        }

        public string PointOutsideAccreditationScope { get; set; }
        public string CmcApplied { get; set; }
        public string EoITestLoadOutsideAccreditationSope { get; set; }

        /// <summary>
        /// Derives the three flags from the certificate. An empty error-of-indication test list
        /// gives false for both test-based flags.
        /// </summary>
        public static SuperScriptSettings CreateSuperScriptSettings(AccCertificate certificate)
        {
            // Only these three accreditation codes mark points as outside scope. A null code is
            // replaced by an empty string, which is not in the list.
            IList<string> cmcAccreditationCodes = new List<string> { "ES", "DAN", "JP"};

            return new SuperScriptSettings(
                isAccredited: certificate.IsAccredited,
                markPointasOutsideAccreditationScope: cmcAccreditationCodes.Contains(certificate.AccreditationCode ?? ""),
                cmcApplied: certificate.ErrorOfIndication.Tests.Any(x => x.CmcApplied),
                anyEoITestLoadOutsideAccreditationCode: certificate.ErrorOfIndication.Tests.Any(x => x.SomeTestLoadOutsideCmcAccreditationScope));
        }
    }

    [Serializable]
    public class TemperatureRun
    {
        public TemperatureRun()
        {
            Tests = new List<TemperatureTest>();
        }

        [System.Xml.Serialization.XmlArray("TemperatureTests")]
        public List<TemperatureTest> Tests { get; set; }
    }

    [Serializable]
    public class TemperatureTest
    {
        public TemperatureTest()
        {
            Readings = new List<TemperatureReading>();
            InitializedScreenIds = new List<int>();
            // Creates the lists and the SmartCal run so a new test has empty lists and a SmartCal
            // run rather than nulls.
            SmartCalRun = new SmartCalRun();
        }

        public int Order { get; set; }

        public PerformOption AsFoundPerformOption { get; set; }
        public PerformOption AsLeftPerformOption { get; set; }

        public UniqueOption OptionsPerformed { get; set; }

        [System.Xml.Serialization.XmlArray("TemperatureReadings")]
        public List<TemperatureReading> Readings { get; set; }

        /// <summary>
        /// XmlArrayItem names each entry InitializedScreenId, while the list element keeps the
        /// property name.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("InitializedScreenId")]
        public List<int> InitializedScreenIds { get; set; }

        /// <summary>
        /// Nullable with IsNullable, so a screen that was not recorded is written as xsi:nil and
        /// read back as null.
        /// </summary>
        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public int? AsFoundPerformedAtScreen { get; set; }

        [System.Xml.Serialization.XmlElement(IsNullable = true)]
        public int? AsLeftPerformedAtScreen { get; set; }

        public SmartCalRun SmartCalRun { get; set; }
    }

    [Serializable]
    public class SmartCalRun
    {
        public SmartCalSettings Settings { get; set; }
        public SmartCalTest AsFoundTest { get; set; }
        public SmartCalTest AsLeftTest { get; set; }

        /// <summary>
        /// Each missing part maps to a null specification part instead of throwing, and the other
        /// parts still convert.
        /// </summary>
        public SmartCalSpecification ToSpecification()
        {
            return new SmartCalSpecification
                   {
                       Settings = this.Settings == null ? null : this.Settings.ToSpecification(),
                       AsFoundSpecification = this.AsFoundTest == null ? null : this.AsFoundTest.ToSpecification(),
                       AsLeftSpecification = this.AsLeftTest == null ? null : this.AsLeftTest.ToSpecification()
                   };
        }
    }

    [Serializable]
    public class SmartCalSettings
    {
        public double TestTemperature { get; set; }
        public string DisplayUnit { get; set; }
        public bool AsFoundStartWarm { get; set; }
        public bool AsLeftStartWarm { get; set; }

        public bool cSmartCalType { get; set; }

        public DataModels.TranslatableItem SwitchOffCriterion { get; set; }
        public DataModels.TranslatableItem DryingProgram { get; set; }


        /// <summary>
        /// Copies only the five scalar settings; SwitchOffCriterion and DryingProgram are not
        /// carried into the specification.
        /// </summary>
        public SmartCalSettingsSpecification ToSpecification()
        {
            return new SmartCalSettingsSpecification
                   {
                       TestTemperature = this.TestTemperature,
                       DisplayUnit = this.DisplayUnit,
                       AsFoundStartWarm = this.AsFoundStartWarm,
                       AsLeftStartWarm = this.AsLeftStartWarm,
                       cSmartCalType = this.cSmartCalType,
                   };
        }
    }

    [Serializable]
    public class SmartCalTest : IHasTolerance
    {
        public string LotNumber { get; set; }
        public bool IncludeResultToCertificate { get; set; }
        public IndicationResult ToleranceResult { get; set; }
        public NumberDisplay Tolerance { get; set; }
        public double ToleranceMax { get; set; }
        public double ToleranceMin { get; set; }
        public NumberDisplay DisplayValue { get; set; }
        public NumberDisplay NormalizedValue { get; set; }
        public double? RoomTemperature { get; set; }
        public double RelativeHumidity { get; set; }

        /// <summary>
        /// Carries only the certificate-inclusion flag, renamed IncludeOnPrintout; the tolerance
        /// and readings stay on the test.
        /// </summary>
        public SmartCalTestSpecification ToSpecification()
        {
            return new SmartCalTestSpecification
                   {
                       IncludeOnPrintout = this.IncludeResultToCertificate,
                   };
        }
    }
    
    [Serializable]
    public class TemperatureReading
    {
        public TemperatureReading()
        {
            TemperatureValue = new NumberDisplay();
            Ctv = new NumberDisplay();
        }

        public int TestPoint { get; set; }

        public NumberDisplay TemperatureValue { get; set; }

        public NumberDisplay Ctv { get; set; }

        [System.Xml.Serialization.XmlElement("TemperatureAsFound")]
        public TemperatureReadingPoint AsFound { get; set; }

        [System.Xml.Serialization.XmlElement("TemperatureAsLeft")]
        public TemperatureReadingPoint AsLeft { get; set; }

        public NumberDisplay Tolerance { get; set; }
    }

    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(ManufacturerTemperatureReadingPoint))]
    public class TemperatureReadingPoint
    {
        public TemperatureReadingPoint()
        {
            Value = new NumberDisplay();
            Deviation = new NumberDisplay();
        }

        public NumberDisplay Value { get; set; }

        public NumberDisplay Deviation { get; set; }
    }

    /// <summary>
    /// The XmlInclude on the base lets a property or list typed TemperatureReadingPoint hold this
    /// subtype in XML. It adds a tolerance and its result for each point.
    /// </summary>
    [Serializable]
    public class ManufacturerTemperatureReadingPoint : TemperatureReadingPoint, IHasTolerance
    {
        
        public NumberDisplay Tolerance { get; set; }

        public IndicationResult ToleranceResult { get; set; }
    }

    [Serializable]
    public class MeasurementUncertainty
    {
        [System.Xml.Serialization.XmlElement("MeasurementUncertaintyAsFound")]
        public UncertaintyPoints AsFound { get; set; }

        [System.Xml.Serialization.XmlElement("MeasurementUncertaintyAsLeft")]
        public UncertaintyPoints AsLeft { get; set; }

    }

    [Serializable]
    public class UncertaintyPoints
    {
        public UncertaintyPoints()
        {
            ApproximationOfTheErrorOfIndication = new NumberDisplay();
            UncertaintyOfTheApproximatedErrorOfIndication = new NumberDisplay();
        }

        public NumberDisplay ApproximationOfTheErrorOfIndication { get; set; }
        public NumberDisplay UncertaintyOfTheApproximatedErrorOfIndication { get; set; }
        public bool ValidationOfTheApproximation { get; set; }

    }

    [Serializable]
    public class RangeUncertainty
    {

        public int RangeNumber { get; set; }

        [System.Xml.Serialization.XmlElement("RangeUncertaintyAsFound")]
        public RangeUncertaintyValues AsFound { get; set; }

        [System.Xml.Serialization.XmlElement("RangeUncertaintyAsLeft")]
        public RangeUncertaintyValues AsLeft { get; set; }
    }

    [Serializable]
    public class RangeUncertaintyValues
    {
        public RangeUncertaintyValues()
        {
            UwMin = new NumberDisplay();
            UwMax = new NumberDisplay();
            Alpha = new NumberDisplay();
            Beta = new NumberDisplay();
        }
        
        public NumberDisplay UwMin { get; set; }
        public NumberDisplay UwMax { get; set; }
        public NumberDisplay Alpha { get; set; }
        public NumberDisplay Beta { get; set; }

        public string UncertanityUnitOfMeasure { get; set; }
        public string BetaUnitOfMeasure { get; set; }

        /// <summary>
        /// These derived values are XmlIgnore, so they are neither written nor read. After
        /// deserialization they hold 0 until set again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public double AlphaInDeviceUom { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public double BetaInDeviceUom { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public double AlphaInDeviceUomRounded { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public double BetaInDeviceUomRounded { get; set; }
    }

    [Serializable]
    public class UncertaintyRange
    {
        public UncertaintyRange()
        {
            Factor = new NumberDisplay();
            NetIndication = new NumberDisplay();
        }

        public NumberDisplay Factor { get; set; }


        public NumberDisplay NetIndication { get; set; }

        [System.Xml.Serialization.XmlElement("UncertaintyRangeAsFound")]
        public UncertaintyRangeValue AsFound { get; set; }

        [System.Xml.Serialization.XmlElement("UncertaintyRangeAsLeft")]
        public UncertaintyRangeValue AsLeft { get; set; }
    }

    [Serializable]
    public class UncertaintyRangeValue
    {
        public UncertaintyRangeValue()
        {
            Uncertainty = new NumberDisplay();
            UncertaintyPercent = new NumberDisplay();
        }
        
        public NumberDisplay Uncertainty { get; set; }
        public NumberDisplay UncertaintyPercent { get; set; }
        public string UncertanityUnitOfMeasure { get; set; }

        /// <summary>
        /// Builds the drawing input for one stage: asFound picks the option label and the legend
        /// text, and the caller supplies the net indication and its unit. The absolute uncertainty
        /// is parsed with double.Parse in the current culture, so a null or non-numeric
        /// Uncertainty.Display throws.
        /// </summary>
        public DrawingInput.MeasurementUncertainity ConvertToDrawingUncertainty (double netIndication, string deviceUom, bool asFound, Guid testId)
        {
            // RelativeUncertanity is rounded by formatting ActualValue with fixed decimals, namely
            // its percentage decimal count plus four, and parsing the text back. If that count is
            // 2, the format is "F6", so 0.12345678 becomes 0.123457.
            var uncertainty = new DrawingInput.MeasurementUncertainity
                        {
                            Option = asFound ? "AsFound" : "AsLeft",
                            TestId = testId,
                            TranslatedOption = asFound ? DataModels.TranslatableItem.Create("AsFoundLegendDescription") : DataModels.TranslatableItem.Create("AsLeftLegendDescription"),
                            AbsoluteUncertainty = double.Parse(Uncertainty.Display),
                            NetIndicationValue = netIndication,
                            NetIndicationUom = deviceUom,
                            AbsoluteUncertaintyUom = UncertanityUnitOfMeasure,
                            RelativeUncertanity = double.Parse(UncertaintyPercent.ActualValue.ToString("F" + (UncertaintyPercent.ActualValue.GetDecimalCountForPercentage() + 4)))

                        };
            return uncertainty;

        }
    }
    [Serializable]
    public class UncertaintyAtSmallestNetWeight
    {
        /// <summary>
        /// Unlike the other pairs, AsFound and AsLeft are not created here and stay null until
        /// assigned.
        /// </summary>
        public UncertaintyAtSmallestNetWeight()
        {
            
        }
        public UncertaintyAtSmallestNetWeightValue AsFound { get; set; }

        public UncertaintyAtSmallestNetWeightValue AsLeft { get; set; }

    }
    [Serializable]
    public class UncertaintyAtSmallestNetWeightValue
    {
        public UncertaintyAtSmallestNetWeightValue()
        {
            Uncertainty = new NumberDisplay();
            UncertaintyPercent = new NumberDisplay();
        }
        public NumberDisplay Uncertainty { get; set; }
        public NumberDisplay UncertaintyPercent { get; set; }
        public string UncertanityUnitOfMeasure { get; set; }
    }
}
