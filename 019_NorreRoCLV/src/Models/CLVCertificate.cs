/*
 * Holds one CLV weighing certificate: the device, customer and specification from its generic
 * base, plus a run object for each optional test and for each inspection screen. Each Perform flag
 * owns its test's run object. Setting the flag creates a fresh run and clearing it sets the run to
 * null, so the other methods read a test's results only after checking its flag or the device
 * kind. Saving the summary works out the overall pass result. Unless the certificate failed or a
 * pass was skipped, it also works out the as-found and as-left measurement uncertainty, with
 * separate paths for vehicle and non-vehicle devices. StoreSpecificationData and SaveSpecification
 * copy the chosen test settings into the device's specification and, when asked, into inspection
 * data kept for the next inspection; Resume resets per-process state on a suspended certificate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Utils;
using NorreRo.Core.Views;
using NorreRo.CLV.Calculations;
using NorreRo.CLV.Common;
using NorreRo.CLV.Models;
using NorreRo.CLV.Processes;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using CommonServiceLocator;
using Castle.Core.Logging;

namespace NorreRo.CLV.Models
{
    /// <summary>
    /// The XmlInclude attributes name the customer and device types to the XML serializer, so it
    /// can write and read them where the generic base declares a more general member type.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CertificateCustomer))]
    [XmlInclude(typeof(CLVDevice))]
    public class CLVCertificate :
        WeighingCertificate<CertificateCustomer, CLVDevice, CLVSpecificationData>, ICLVCertificate
    {        
        /// <summary>
        /// Given to every new certificate by the constructor and restored by Resume. It is also the
        /// key under which LoadInspectionData looks up the stored inspection data.
        /// </summary>
        public const string NormalDocumentTypeCode = "CLV";        

        /// <summary>
        /// Filled from the proxy container on the first read of Tolerances and reused after that.
        /// </summary>
        private IApplicableTolerancesProcess _tolerances;
        /// <summary>
        /// Filled from the proxy container on the first read of UncertaintyCalculations and reused
        /// after that.
        /// </summary>
        private IUncertaintyCalculations _uncertaintyCalculations;
        /// <summary>
        /// Backing flags for the Perform properties. Each setter also creates or clears the
        /// matching run object, so a flag and its run are kept in step only when they are changed
        /// through the property.
        /// </summary>
        private bool _performEccentricity;
        private bool _performErrorOfIndication;
        private bool _performRepeatability;
        private bool _performStrainLoad;
        private bool _performErrorOfIndicationStrain;
        private bool _performScaleConditionReport;
        private bool _performServiceRecommendations;
        
        
        /// <summary>
        /// The order of steps matters. DocumentTypeCode is set before LoadInspectionData, which
        /// keys its lookup on it. All screen run objects are created before anything reads them,
        /// because the save and reset methods use them without null checks.
        /// </summary>
        public CLVCertificate()
        {
            //register new certificate type in the proxy container
            NorreRo.Core.Proxy.Current.Register<CLVRegistry>();

            DocumentTypeCode = NormalDocumentTypeCode;

            // Today's date with the time of day cut off, so a calibration date shows no clock
            // time.
            CalibrationDate = DateTime.Now.Date;

            // The technician info must already be registered in the proxy container, because both
            // values below are read from it at once.
            var techInfo = Proxy.Current.Get<ITechnicianInfo>();

            FormNumber = techInfo.VsFormNumber;
            VerifierId = techInfo.VsaVerifierId;

            // Each screen gets an empty run. The optional test runs stay null until their Perform
            // flag is set.
            ResultsScreenRun = new ResultsScreen();
            EstablishmentInformationRun = new EstablishmentInformation();
            DeviceUseRun = new DeviceUse();
            DeviceCommentsRun = new DeviceComments();
            PerformanceRun = new Performance();
            VisualExamRun = new VisualExam();
            DeviceConfigurationRun = new DeviceConfiguration();

            // Starts empty. Screens add their ids as questions become pending.
            PendingQuestionsScreenIds = new List<int>();
            InitializeUniqueOptionsToOptionsMapping();
            // Runs last, after DocumentTypeCode holds the normal code, so the lookup finds the
            // data stored for CLV certificates.
            this.LoadInspectionData();
        }
        /// <summary>
        /// Setting true, even when the flag is already true, replaces Eccentricity with an empty
        /// run and so throws away any recorded readings. Setting false sets it to null. Every
        /// Perform flag below follows the same rule for its own run.
        /// </summary>
        public bool PerformEccentricity
        {
            get { return _performEccentricity; }
            set
            {
                _performEccentricity = value;
                Eccentricity = _performEccentricity ? new EccentricityRun() : null;
            }

        }
        /// <summary>
        /// DoNotWire is Castle's marker that keeps the container from injecting this property. The
        /// run comes from the PerformEccentricity setter or from a direct assignment.
        /// </summary>
        [DoNotWire]
        public EccentricityRun Eccentricity { get; set; }
        /// <summary>
        /// Turning this off nulls ErrorOfIndication, which SaveVSCUncertainty then leaves out of
        /// the uncertainty.
        /// </summary>
        public bool PerformErrorOfIndication
        {
            get { return _performErrorOfIndication; }
            set
            {

                _performErrorOfIndication = value;
                ErrorOfIndication = _performErrorOfIndication ? new ErrorOfIndicationRun() : null;
            }
        }
        [DoNotWire]
        public ErrorOfIndicationRun ErrorOfIndication { get; set; }
        /// <summary>
        /// Turning this on gives a Repeatability run whose TestPoints and Test are later copied
        /// into the specification.
        /// </summary>
        public bool PerformRepeatability
        {
            get { return _performRepeatability; }
            set
            {
                _performRepeatability = value;
                Repeatability = _performRepeatability ? new RepeatabilityRun() : null;
            }
        }

        [DoNotWire]
        public RepeatabilityRun Repeatability { get; set; }

        /// <summary>
        /// ResetAfterConfigurationChange turns this off for non-vehicle devices, and
        /// StoreSpecificationData copies strain points only while it is on.
        /// </summary>
        public bool PerformStrainLoad
        {
            get { return _performStrainLoad; }
            set
            {
                _performStrainLoad = value;
                StrainLoad = _performStrainLoad ? new StrainLoadRun() : null;
            }
        }
        [DoNotWire]
        public StrainLoadRun StrainLoad { get; set; }

        /// <summary>
        /// Used for non-vehicle devices in place of separate error-of-indication and strain runs.
        /// ResetAfterConfigurationChange turns it off for vehicle devices, and
        /// SaveNONVscUncertainty reads its points.
        /// </summary>
        public bool PerformErrorOfIndicationStrain
        {
            get 
            {
                return _performErrorOfIndicationStrain; 
            }
            set
            {
                _performErrorOfIndicationStrain = value;
                ErrorOfIndicationStrain = _performErrorOfIndicationStrain ? new ErrorOfIndicationStrainRun() : null;
            }
        }
        [DoNotWire]
        public ErrorOfIndicationStrainRun ErrorOfIndicationStrain { get; set; }

        /// <summary>
        /// Turned off by ResetAfterConfigurationChange for non-vehicle devices. While it is on,
        /// StoreSpecificationData copies every condition field into the specification.
        /// </summary>
        public bool PerformScaleConditionReport
        {
            get { return _performScaleConditionReport; }
            set
            {
                _performScaleConditionReport = value;
                ScaleConditionReport = _performScaleConditionReport ? new ScaleConditionReportRun() : null;
            }
        }
        [DoNotWire]
        public ScaleConditionReportRun ScaleConditionReport { get; set; }

        /// <summary>
        /// Turned off for non-vehicle devices by ResetAfterConfigurationChange. Its flag, but no
        /// run data, is copied into the specification.
        /// </summary>
        public bool PerformServiceRecommendations
        {
            get { return _performServiceRecommendations; }
            set
            {
                _performServiceRecommendations = value;
                ServiceRecommendations = _performServiceRecommendations ? new ServiceRecommendationsRun() : null;
            }
        }
        [DoNotWire]
        public ServiceRecommendationsRun ServiceRecommendations { get; set; }

        /// <summary>
        /// The first read looks up the tolerance process in the proxy container and keeps it in
        /// _tolerances. Later reads return that same instance.
        /// </summary>
        public IApplicableTolerancesProcess Tolerances
        {
            get
            {
                return _tolerances ??
                       (_tolerances = Proxy.Current.Get<IApplicableTolerancesProcess>());
            }
        }
        /// <summary>
        /// Set from the technician's form number in the constructor. It can be overwritten
        /// afterwards.
        /// </summary>
        public string FormNumber { get; set; }
        public string ServiceProviderLogo { get; set; }

        /// <summary>
        /// Set by the uncertainty step of SaveSummaryInformation. It keeps its previous value when
        /// that step is skipped.
        /// </summary>
        [DoNotWire]
        public MeasurementUncertainty UncertaintyAsFound { get; set; }
        [DoNotWire]
        public MeasurementUncertainty UncertaintyAsLeft { get; set; }
        /// <summary>
        /// Stored, not recomputed on read. It changes only when SaveSummaryInformation runs.
        /// </summary>
        public bool AllTestsPassed { get; set; }

        /// <summary>
        /// Looked up lazily the same way as Tolerances and used only by the two uncertainty
        /// methods.
        /// </summary>
        private IUncertaintyCalculations UncertaintyCalculations
        {
            get
            {
                return _uncertaintyCalculations ??
                       (_uncertaintyCalculations = Proxy.Current.Get<IUncertaintyCalculations>());
            }
        }
        /// <summary>
        /// Ids of screens that still have pending questions. XmlIgnore keeps the list out of the
        /// saved XML, and Resume empties it.
        /// </summary>
        [XmlIgnore]
        public List<int> PendingQuestionsScreenIds { get; set; }

        /// <summary>
        /// The test-point count limits are fixed constants, not settings. XmlIgnore keeps them out
        /// of the saved XML. Error of indication allows 1 to 20 points.
        /// </summary>
        [XmlIgnore]
        public int MinErrorOfIndicationTestPoints { get { return 1; } }
        [XmlIgnore]
        public int MaxErrorOfIndicationTestPoints { get { return 20; } }
        [XmlIgnore]
        [DoNotWire]
        public CLVInspectionData InspectionData { get; set; }

        [DoNotWire]
        public ResultsScreen ResultsScreenRun { get; set; }

        /// <summary>
        /// For the combined non-vehicle test, increasing points range from 5 to 10 and decreasing
        /// points from 4 to 10.
        /// </summary>
        [XmlIgnore]
        public int MinIncreasingErrorOfIndicationStrainTestPoints { get { return 5; } }
        [XmlIgnore]
        public int MaxIncreasingErrorOfIndicationStrainTestPoints { get { return 10; } }
        [XmlIgnore]
        public int MinDecreasingErrorOfIndicationStrainTestPoints { get { return 4; } }
        [XmlIgnore]
        public int MaxDecreasingErrorOfIndicationStrainTestPoints { get { return 10; } }

        /// <summary>
        /// Strain load allows 1 to 10 points and repeatability 3 to 10.
        /// </summary>
        [XmlIgnore]
        public int MinStrainLoadTestPoints { get { return 1; } }
        [XmlIgnore]
        public int MaxStrainLoadTestPoints { get { return 10; } }
        [XmlIgnore]

        public int MinRepeatabilityTestPoints { get { return 3; } }
        [XmlIgnore]
        public int MaxRepeatabilityTestPoints { get { return 10; } }

        [XmlIgnore]
        public bool AsFoundPerformed { get; set; }
        [XmlIgnore]
        public bool AsLeftPerformed { get; set; }

        /// <summary>
        /// Copied from the technician info when the certificate is built. XmlIgnore keeps it out of
        /// the saved XML.
        /// </summary>
        [XmlIgnore]
        public string VerifierId { get; set; }
        [XmlIgnore]
        public bool PendingQuestionsDisplayed { get; set; }


        /// <summary>
        /// A null answer, meaning not yet answered, counts as not pending. Only an explicit Pending
        /// value returns true. The four properties below apply the same rule, each against its own
        /// answer type.
        /// </summary>
        public bool IsMarkingPermanentPending
        {
            get
            {
                if (VisualExamRun.MarkingPermanent == null)
                {
                    return false;
                }

                return VisualExamRun.MarkingPermanent.Value == YesNoPending.Pending;
            }
        }

        public bool IsPrinterPresentPending
        {
            get
            {
                if (VisualExamRun.PrinterPresent == null)
                {
                    return false;
                }

                return VisualExamRun.PrinterPresent.Value == YesNoNAPending.Pending;
            }
        }

        public bool IsRegisterTapeSTP6Pending
        {
            get
            {
                if (VisualExamRun.RegisterTapeSTP6 == null)
                {
                    return false;
                }

                return VisualExamRun.RegisterTapeSTP6.Value == PassFailPending.Pending;
            }
        }

        public bool IsPrinterValuesSTPPending
        {
            get
            {
                if (VisualExamRun.PrinterValuesSTP6 == null)
                {
                    return false;
                }

                return VisualExamRun.PrinterValuesSTP6.Value == YesNoPending.Pending;
            }
        }

        public bool IsPrintNewTicketPending
        {
            get
            {
                if (VisualExamRun.PrintNewTicket == null)
                {
                    return false;
                }
                return VisualExamRun.PrintNewTicket.Value == YesNoPending.Pending;

            }
        }

        [DoNotWire]
        public EstablishmentInformation EstablishmentInformationRun { get; set; }
        /// <summary>
        /// Nullable. GetTolerence and GetNonVehicleTolerance read its Value, which throws
        /// InvalidOperationException while it is unset, so it must be chosen before any tolerance
        /// is computed.
        /// </summary>
        public VehicleScaleCertificateTypes? VehicleScaleCertificateType { get; set; }
        /// <summary>
        /// The weight classes of these entries feed both uncertainty calculations, and Resume walks
        /// the list, so it must not be null by then.
        /// </summary>
        public List<WeightEquipment> SelectedWeights { get; set; }
        public DateTime CalibrationDate { get; set; }

        /// <summary>
        /// SkipAsFoundTests and SkipAsLeftTests each stop the uncertainty step in
        /// SaveSummaryInformation.
        /// </summary>
        public bool SkipAsFoundTests { get; set; }
        public bool SkipAsFoundDeviceConfiguration { get; set; }
        public bool SkipAsFoundRepeatability { get; set; }
        public bool SkipAsFoundErrorOfIndicationStrain { get; set; }
        public bool SkipAsFoundPerformance { get; set; }

        public bool SkipAsLeftTests { get; set; }
        public bool SkipAsLeftDeviceConfiguration { get; set; }
        public bool SkipAsLeftRepeatability { get; set; }
        public bool SkipAsLeftErrorOfIndicationStrain { get; set; }
        public bool SkipAsLeftPerformance { get; set; }
        public bool SkipAsFoundStrainLoad { get; set; }
        public bool SkipAsLeftStrainLoad { get; set; }
        public bool SkipTestSelection { get; set; }
        [DoNotWire]
        public DeviceUse DeviceUseRun { get; set; }


        /// <summary>
        /// Unlike the other screen runs, this one is marked XmlIgnore, so its contents are left out
        /// of the saved certificate XML.
        /// </summary>
        [XmlIgnore]
        [DoNotWire]
        public DeviceComments DeviceCommentsRun { get; set; }

        [DoNotWire]
        public Performance PerformanceRun { get; set; }


        [DoNotWire]
        public VisualExam VisualExamRun { get; set; }

        [DoNotWire]
        public DeviceConfiguration DeviceConfigurationRun { get; set; }
        
        /// <summary>
        /// When set, SaveSummaryInformation does not compute uncertainty, even if no skip flag is
        /// on.
        /// </summary>
        [XmlIgnore]
        public bool FailToResultsScreen { get; set; }

        /// <summary>
        /// Works the tolerance out in verification divisions. For example, a load of 2000 with a
        /// verification division of 5 is 400 divisions; if GetMultiplier returns 2 for that band,
        /// the tolerance is 2 × 5 = 10.
        /// </summary>
        public double GetTolerence(double testLoad, bool useAcceptance = false)
        {
            // A negative load returns zero and does no lookup. A zero load passes through as zero
            // divisions.
            if (testLoad < 0)
            {
                return 0;
            }
            // The division size is taken at the load itself, because the device may report
            // different divisions for different loads.
            double verification = Device.GetVerification(testLoad);
            double interval = testLoad / verification;
            // useAcceptance is passed unchanged to GetMultiplier, together with the device class
            // and the certificate type.
            return Tolerances.GetMultiplier(interval, Device.Class, VehicleScaleCertificateType.Value, useAcceptance) * verification;
        }
        /// <summary>
        /// Computes exactly as GetTolerence does, including reading
        /// VehicleScaleCertificateType.Value, so the same rule holds: the type must be set first.
        /// </summary>
        public double GetNonVehicleTolerance(double testLoad, bool useAcceptance = false)
        {
            if (testLoad < 0)
            {
                return 0;
            }
            double verification = Device.GetVerification(testLoad);
            double interval = testLoad / verification;
            return Tolerances.GetMultiplier(interval, Device.Class, VehicleScaleCertificateType.Value, useAcceptance) * verification;
        }       

        public override void SaveSummaryInformation(Options option)
        {
            // A test counts against the overall result only when it is enabled, and an enabled
            // test's run object is read directly, so each Perform flag must have its run populated
            // before this point. The error of indication with strain (a non-vehicle scale's) has no
            // results until its screen is saved (a certificate failed to the results screen before
            // it), and then it has not passed.
            AllTestsPassed = (!PerformEccentricity || Eccentricity.Passed) &&
                             (!PerformErrorOfIndication || ErrorOfIndication.Test.Passed) &&
                             (!PerformRepeatability || Repeatability.Test.Passed) &&
                             (!PerformStrainLoad || StrainLoad.Test.Passed) &&
                             (!PerformErrorOfIndicationStrain || (ErrorOfIndicationStrain.Test.AsLeftResults ?? ErrorOfIndicationStrain.Test.AsFoundResults) != null && ErrorOfIndicationStrain.Test.Passed);

            // Uncertainty needs a certificate that reached its tests with both passes performed. A
            // failed certificate, one with either pass skipped, or one sent to the results screen
            // leaves UncertaintyAsFound and UncertaintyAsLeft unchanged.
            if (!IsCertificateFailed && !SkipAsFoundTests && !SkipAsLeftTests && !FailToResultsScreen)
            {
                SaveUncertainty(option);
            }

        }

        /// <summary>
        /// Writes the certificate into an in-memory string with a serializer built for this type by
        /// the service locator's factory, then parses that string into a new XmlDocument that is
        /// returned.
        /// </summary>
        public override XmlDocument Serialize()
        {
            // The using block disposes the serializer when the method returns, after the document
            // has been built.
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<CLVCertificate>())
            {
                var sb = new StringBuilder();
                using (var writer = XmlWriter.Create(sb))
                {
                    serializer.Serialize(writer, this);

                    var document = new XmlDocument();
                    document.LoadXml(sb.ToString());
                    return document;
                }
            }
        }
        public override void SaveSpecification()
        {
            // The base runs first, and this class then adds the inspection data for the next
            // visit.
            base.SaveSpecification();

            // The inspection data is refreshed and saved only when the technician chose to retain
            // fields. Otherwise the stored data may be deleted below.
            if (EstablishmentInformationRun.RetainFieldsForNextInspection)
            {
                // Device and results-screen values that prefill the next inspection of this
                // certificate type.
                InspectionData.DeviceType = Device.DeviceType;
                InspectionData.DeviceSubType = Device.DeviceSubType;
                InspectionData.ProductTypeCode = Device.ProductTypeCode;
                InspectionData.InspectionType = Device.TypeOfInspection;
                InspectionData.GEOCode = Device.GeoCode;
                InspectionData.InstallType = Device.InstallType;
                InspectionData.TradeSector = ResultsScreenRun.TradeSector;
                InspectionData.TradeSubSector = ResultsScreenRun.TradeSubSector;
                InspectionData.NextInspectionDate = ResultsScreenRun.NextInspectionDate;
                InspectionData.ORATechIdNumber = ResultsScreenRun.ORATechId;
                InspectionData.EstablishmentNumber = EstablishmentInformationRun.EstablishmentNumber;
                InspectionData.ORAWorkOrderNumber = EstablishmentInformationRun.ORAWorkOrderNumber;
                InspectionData.SiteContact = EstablishmentInformationRun.SiteContact;
                InspectionData.ContactTitle = EstablishmentInformationRun.ContactTitle;
                InspectionData.ContactEmail = EstablishmentInformationRun.ContactEmail;
                InspectionData.ContactFax = EstablishmentInformationRun.ContactFax;
                InspectionData.LanguagePreference = EstablishmentInformationRun.LanguagePreference;
                InspectionData.CertDelivery = EstablishmentInformationRun.CertDeliveryMethod;

                // For non-vehicle devices the repeatability run is read even when
                // PerformRepeatability is false, so such devices must have a Repeatability run at
                // this point.
                if (PerformRepeatability || !Device.IsVehicleDevice)
                {
                    InspectionData.NumberOfRepeatabilityTestPoints = Repeatability.TestPoints;
                    InspectionData.RepeatabilityTestLoad = (double)Repeatability.Test.TestLoad;
                }

                // Non-vehicle devices are copied regardless of the flag. Only the first
                // eccentricity test's load and platter shape are kept, and a null or empty list
                // leaves the previous values.
                if (PerformEccentricity || !Device.IsVehicleDevice)
                {

                    if (Eccentricity.Tests != null && Eccentricity.Tests.Count > 0)
                    {
                        InspectionData.EccentricityTestLoad = (double)Eccentricity.Tests[0].TestLoad;
                        InspectionData.EccentricityPlatterShape = Eccentricity.Tests[0].PlatterShape;
                    }
                }

                
                // Non-vehicle devices keep the combined error-of-indication-with-strain setup.
                // Vehicle devices keep separate error-of-indication points, strain points and
                // eccentricity layout.
                if (!Device.IsVehicleDevice)
                {
                    // The three lists are emptied before refilling, so saving again replaces the
                    // points instead of appending to them.
                    InspectionData.ErrorOfIndicationStrainTest.ErrorOfIndicationIncreasingPoints.Clear();
                    InspectionData.ErrorOfIndicationStrainTest.ErrorOfIndicationDecreasingPoints.Clear();
                    InspectionData.ErrorOfIndicationStrainTest.StrainLoadPoints.Clear();                  
                    
                    // ErrorOfIndicationStrain is read without a null check, so every non-vehicle
                    // device needs that run here.
                    InspectionData.ErrorOfIndicationStrainTest.PerformStrainTest
                        = ErrorOfIndicationStrain.Test.PerformStrainLoad;
                    InspectionData.ErrorOfIndicationStrainTest.NumberOfIncreasingPoints
                        = ErrorOfIndicationStrain.IncreasingTestPoints;
                    InspectionData.ErrorOfIndicationStrainTest.NumberOfDecreasingPoints
                        = ErrorOfIndicationStrain.DecreasingTestPoints;
                    InspectionData.ErrorOfIndicationStrainTest.NumberOfStrainTestLoadPoints
                        = ErrorOfIndicationStrain.StrainLoadTestPoints;

                    // Points are sorted by IsDecreasing. With increasing points at 100 and 200 and
                    // a decreasing point at 150, the increasing list gets two entries and the
                    // decreasing list one.
                    foreach (var eoiPoint in ErrorOfIndicationStrain.Test.TestPoints)
                    {
                        if (!eoiPoint.IsDecreasing)
                        {
                            InspectionData.ErrorOfIndicationStrainTest.ErrorOfIndicationIncreasingPoints.Add(new CLVSpecificationData.TestLoadSpecificationData
                            {
                                TestLoad = eoiPoint.TestLoad,
                                TestPoint = eoiPoint.TestPoint
                            });
                        }
                        else
                        {
                            InspectionData.ErrorOfIndicationStrainTest.ErrorOfIndicationDecreasingPoints.Add(new CLVSpecificationData.TestLoadSpecificationData
                            {
                                TestLoad = eoiPoint.TestLoad,
                                TestPoint = eoiPoint.TestPoint
                            });
                        }
                    }
                    // Strain points are kept only when the strain part was performed. The
                    // substitute weight comes from the as-left result when there is one, otherwise
                    // from the as-found result.
                    if (ErrorOfIndicationStrain.Test.PerformStrainLoad)
                    {
                        foreach (var strainTestPoint in ErrorOfIndicationStrain.Test.StrainTestPoints)
                        {
                            InspectionData.ErrorOfIndicationStrainTest.StrainLoadPoints.Add(new CLVSpecificationData.StrainLoadSpecificationData
                            {
                                TestLoad = strainTestPoint.WeightsApplied,
                                SubstituteWeight = (strainTestPoint.AsLeft ?? strainTestPoint.AsFound).SubstituteWeight,
                                TestPoint = strainTestPoint.TestPoint
                            });
                        }
                    }
                }
                else
                {
                    // The lists are cleared first, as above, so saving again replaces the points.
                    InspectionData.ErrorOfIndicationPoints.Clear();
                    InspectionData.StrainLoadTestPoints.Clear();
                    // The null checks let a vehicle certificate without these tests save with the
                    // lists left empty.
                    if (ErrorOfIndication != null && ErrorOfIndication.Test != null)
                    {
                        foreach (var p in ErrorOfIndication.Test.TestPoints)
                        {
                            InspectionData.ErrorOfIndicationPoints.Add(new CLVSpecificationData.ErrorOfIndicationSpecificationData
                            {
                                TestPoint = p.TestPoint,
                                TestLoad = p.TestLoad,
                                IsDecreasing = p.IsDecreasing
                            });
                        }
                    }

                    if (StrainLoad != null && StrainLoad.Test != null)
                    {
                        foreach (var tp in StrainLoad.Test.TestPoints)
                        {
                            InspectionData.StrainLoadTestPoints.Add(new CLVSpecificationData.StrainLoadSpecificationData
                            {
                                TestPoint = tp.TestPoint,
                                TestLoad = tp.WeightsApplied
                            });
                        }
                    }

                    // Stores the platform layout and section counts. EccentricityVSCTestLoad keeps
                    // its previous value when there are no tests, and the VSC marker is set
                    // whenever an eccentricity run exists.
                    if (Eccentricity != null)
                    {
                        InspectionData.EccentricitySinglePlatform = Eccentricity.PlatformType == PlatformType.SinglePlatform;
                        InspectionData.EccentricityUseSections = Eccentricity.UseSectionPositions;
                        InspectionData.EccentricityUseMidSpans = Eccentricity.UseMidSpanPositions;
                        InspectionData.EccentricityUseIndividualLoadCells = Eccentricity.UseIndividualLoadCells;
                        InspectionData.EccentricityNumberOfEccentricitySections1 = Eccentricity.NumberOfSections1;
                        InspectionData.EccentricityNumberOfEccentricitySections2 = Eccentricity.NumberOfSections2;
                        InspectionData.EccentricityNumberOfEccentricitySections3 = Eccentricity.NumberOfSections3;
                        if (Eccentricity.Tests.Count > 0)
                        {
                            InspectionData.EccentricityVSCTestLoad = (double)Eccentricity.Tests[0].TestLoad;
                        }
                        InspectionData.EccentricitryVSC = true;
                    }
                    
                }



                // Persists everything copied above in one call.
                InspectionData.Save();
            }
            else
            {
                // Without retention, the stored data is deleted only when UseInspectionData
                // reports it is in use.
                if (InspectionData.UseInspectionData)
                {
                    InspectionData.Delete();
                }
            }
        }

        /// <summary>
        /// The screens of the passes performed: the as-left screens only once the decision goes on to them
        /// (Complete and Suspend leave the as-found pass alone).
        /// </summary>
        public override IEnumerable<Options> GetCurrentMappedOptions() => _uniqueOptionsToOptionsMapping[OptionsPerformed];

        /// <summary>
        /// Replaces Specification with the data stored for this device and this certificate's Code.
        /// </summary>
        public override void LoadSpecification()
        {
            Specification = WeighingSpecificationData.Load<CLVSpecificationData>(Device, Code);
        }

        /// <summary>
        /// The base reset runs first. Then the screen results that depend on the configuration are
        /// cleared.
        /// </summary>
        public override void ResetAfterConfigurationChange()
        {
            base.ResetAfterConfigurationChange();
            // Clearing these two flags lets IsCertificateFailed be worked out again from the new
            // configuration. DeviceInformationFailed is not cleared here.
            IsDeviceUsedScreenFailed = false;
            IsVisualEximinationFailed = false;
            VisualExamRun.ClearTest();
            DeviceUseRun.ClearTest();

            // Turning flags off through their setters also nulls the run objects. Tests that do
            // not apply to the new device kind therefore leave no data for the save methods to
            // read.
            if (!Device.IsVehicleDevice)
            {
                PerformStrainLoad = false;
                PerformScaleConditionReport = false;
                PerformServiceRecommendations = false;
            }
            else
            {
                PerformErrorOfIndicationStrain = false;
            }
        }
        /// <summary>
        /// Worked out on every read from the three failure flags and the inspection type, so
        /// Deactivate_Skip counts as failed even when every screen passed. The setter discards
        /// whatever is assigned.
        /// </summary>
        public bool IsCertificateFailed
        {
            get
            {
                if (IsVisualEximinationFailed || IsDeviceUsedScreenFailed || DeviceInformationFailed)
                {
                    return true;
                }

                return Device.TypeOfInspection != null && Device.TypeOfInspection.Value == TypeOfInspection.Deactivate_Skip;
            }
            set { }
        }
        /// <summary>
        /// True only for the five initial inspection types listed; a null inspection type gives
        /// false. The | operators evaluate every comparison, which on bools gives the same result
        /// as ||. The setter discards assigned values.
        /// </summary>
        public bool UseAcceptanceTolerance
        {
            get
            {
                return Device.TypeOfInspection != null &&
                       (Device.TypeOfInspection.Value == TypeOfInspection.Initial_T |
                        Device.TypeOfInspection.Value == TypeOfInspection.InitialField_A1 |
                        Device.TypeOfInspection.Value == TypeOfInspection.InitialField_A2 |
                        Device.TypeOfInspection.Value == TypeOfInspection.Initial_M1 |
                        Device.TypeOfInspection.Value == TypeOfInspection.Initial_M2);
            }
            set
            {
            }
        }

        public bool DeviceInformationFailed { get; set; }

        public bool IsVisualEximinationFailed { get; set; }

        public bool IsDeviceUsedScreenFailed { get; set; }

        public override void StoreSpecificationData()
        {
            // The base copies first, and the CLV fields below are written over it.
            base.StoreSpecificationData();
            Specification.IndicatorApprovalNumber = Device.IndicatorApprovalNumber;
            Specification.IndicatorModelNumber = Device.IndicatorModelNumber;
            Specification.IndicatorSerialNumber = Device.IndicatorSerialNumber;

            Specification.InspectionType = Device.TypeOfInspection;
            Specification.InstallType = Device.InstallType;
            Specification.DeviceType = Device.DeviceType;
            Specification.DeviceSubType = Device.DeviceSubType;
            Specification.ProductTypeCode = Device.ProductTypeCode;

            Specification.SecondaryApprovalNumber = Device.SecondaryApprovalNumber;
            Specification.SecondarySerialNumber = Device.SecondarySerialNumber;


            Specification.ApprovalNumber = Device.ApprovalNumber;
            Specification.VehicleScaleCertificateType = VehicleScaleCertificateType;
            // Every Perform flag is stored as it is, but its counts and points only while it is
            // on, so a disabled test keeps whatever the loaded specification already held.
            Specification.PerformEccentricity = PerformEccentricity;

            if (PerformEccentricity)
            {
                Specification.TypeOfEccentricityPlatform = Eccentricity.PlatformType;
                Specification.NumberOfEccentricitySections1 = Eccentricity.NumberOfSections1;
                Specification.NumberOfEccentricitySections2 = Eccentricity.NumberOfSections2;
                Specification.NumberOfEccentricitySections3 = Eccentricity.NumberOfSections3;
                Specification.UseIndividualLoadCells = Eccentricity.UseIndividualLoadCells;
                Specification.UseMidSpanPositions = Eccentricity.UseMidSpanPositions;
                Specification.UseSectionPositions = Eccentricity.UseSectionPositions;
            }

            Specification.PerformErrorOfIndication = PerformErrorOfIndication;
            if (PerformErrorOfIndication)
            {
                // IncreasingTestPoints is stored as the plain error-of-indication point count.
                Specification.NumberOfErrorOfIndicationTestPoints = ErrorOfIndication.IncreasingTestPoints;
                Specification.PerformDecreasingErrorOfIndicationTest = ErrorOfIndication.PerformDecreasing;
                Specification.NumberOfDecreasingErrorOfIndicationTestPoints = ErrorOfIndication.DecreasingTestPoints;
            }

            Specification.PerformRepeatability = PerformRepeatability;
            if (PerformRepeatability)
            {
                Specification.NumberOfRepeatabilityTestPoints = Repeatability.TestPoints;
            }
            Specification.PerformStrainLoad = PerformStrainLoad;
            if (PerformStrainLoad)
            {
                Specification.NumberOfStrainLoadTestPoints = StrainLoad.TestPoints;
            }
            Specification.PerformScaleConditionReport = PerformScaleConditionReport;
            Specification.PerformServiceRecommendations = PerformServiceRecommendations;

            // Each point's tolerance is taken from its as-found result when present, otherwise
            // from the as-left one.
            if (PerformErrorOfIndication)
            {
                Specification.ErrorOfIndicationPoints.Clear();
                foreach (var e in ErrorOfIndication.Test.TestPoints)
                {
                    Specification.ErrorOfIndicationPoints.Add(new CLVSpecificationData.TestLoadSpecificationData
                    {
                        TestLoad = e.TestLoad,
                        TestPoint = e.TestPoint,
                        Tolerance = (e.AsFound ?? e.AsLeft).Tolerance
                    });
                }
            }
            if (PerformRepeatability)
            {
                Specification.RepeatabilityTestLoad = Repeatability.Test.TestLoad;
                Specification.RepeatabilityTolerance = Repeatability.Test.Tolerance;
            }

            if (PerformStrainLoad)
            {
                Specification.StrainLoadTestPoints.Clear();
                foreach (var e in StrainLoad.Test.TestPoints)
                {
                    Specification.StrainLoadTestPoints.Add(new CLVSpecificationData.TestLoadSpecificationData
                    {
                        TestLoad = e.WeightsApplied,
                        TestPoint = e.TestPoint
                    });
                }
            }

            if (PerformEccentricity)
            {
                Specification.EccentricityTestPoints.Clear();
                foreach (var eccentricityTest in Eccentricity.Tests)
                {
                    // For eccentricity, the test's Position is stored in the TestPoint field,
                    // alongside its load and tolerance.
                    Specification.EccentricityTestPoints.Add(new CLVSpecificationData.TestLoadSpecificationData
                    {
                        TestLoad = eccentricityTest.TestLoad,
                        TestPoint = eccentricityTest.Position,
                        Tolerance = eccentricityTest.Tolerance
                    });
                }
            }
            // Non-vehicle devices store repeatability and eccentricity details whenever those runs
            // exist, whatever their flags. The repeatability pair may write again the same values
            // already set above.
            if (!Device.IsVehicleDevice)
            {
                if (Repeatability != null)
                {
                    Specification.RepeatabilityTestLoad = Repeatability.Test.TestLoad;
                    Specification.RepeatabilityTolerance = Repeatability.Test.Tolerance;
                }

                if (Eccentricity != null && Eccentricity.Tests.Count > 0)
                {
                    Specification.EccentricityPlatterShape = Eccentricity.Tests[0].PlatterShape;
                    Specification.EccentricityTestLoad = Eccentricity.Tests[0].TestLoad;
                }

                if (ErrorOfIndicationStrain != null)
                {
                    Specification.ErrorOfIndicationStrainTest.ErrorOfIndicationIncreasingPoints.Clear();
                    Specification.ErrorOfIndicationStrainTest.ErrorOfIndicationDecreasingPoints.Clear();
                    Specification.ErrorOfIndicationStrainTest.StrainLoadPoints.Clear();
                    Specification.ErrorOfIndicationStrainTest.NumberOfIncreasingPoints
                        = ErrorOfIndicationStrain.IncreasingTestPoints;
                    Specification.ErrorOfIndicationStrainTest.NumberOfDecreasingPoints
                        = ErrorOfIndicationStrain.DecreasingTestPoints;
                    Specification.ErrorOfIndicationStrainTest.PerformStrainTest
                        = ErrorOfIndicationStrain.Test.PerformStrainLoad;
                    Specification.ErrorOfIndicationStrainTest.NumberOfStrainTestLoadPoints
                        = ErrorOfIndicationStrain.StrainLoadTestPoints;

                    foreach (var eoiPoint in ErrorOfIndicationStrain.Test.TestPoints)
                    {
                        if (!eoiPoint.IsDecreasing)
                        {
                            Specification.ErrorOfIndicationStrainTest.ErrorOfIndicationIncreasingPoints.Add(
                                new CLVSpecificationData.TestLoadSpecificationData
                                {
                                    TestLoad = eoiPoint.TestLoad,
                                    TestPoint = eoiPoint.TestPoint
                                });
                        }
                        else
                        {
                            Specification.ErrorOfIndicationStrainTest.ErrorOfIndicationDecreasingPoints.Add(
                                new CLVSpecificationData.TestLoadSpecificationData
                                {
                                    TestLoad = eoiPoint.TestLoad,
                                    TestPoint = eoiPoint.TestPoint
                                });
                        }
                    }
                    // Unlike SaveSpecification, strain points are copied here whether or not the
                    // test's PerformStrainLoad is set.
                    foreach (var strainTestPoint in ErrorOfIndicationStrain.Test.StrainTestPoints)
                    {
                        Specification.ErrorOfIndicationStrainTest.StrainLoadPoints.Add(
                            new CLVSpecificationData.StrainLoadSpecificationData
                            {
                                TestLoad = strainTestPoint.WeightsApplied,
                                SubstituteWeight = (strainTestPoint.AsLeft ?? strainTestPoint.AsFound).SubstituteWeight,
                                TestPoint = strainTestPoint.TestPoint
                            });
                    }
                }
            }

            // Copies the 22 condition fields one to one, and only while the report is performed.
            if (PerformScaleConditionReport)
            {
                Specification.WeighbridgeCondition = ScaleConditionReport.WeighbridgeCondition;
                Specification.DeckCondition = ScaleConditionReport.DeckCondition;
                Specification.RampCondition = ScaleConditionReport.RampCondition;
                Specification.GapCoversCondition = ScaleConditionReport.GapCoversCondition;
                Specification.BumpersCondition = ScaleConditionReport.BumpersCondition;
                Specification.TransitionsCondition = ScaleConditionReport.TransitionsCondition;
                Specification.ApproachCondition = ScaleConditionReport.ApproachCondition;
                Specification.GuardRailsCondition = ScaleConditionReport.GuardRailsCondition;
                Specification.FoundationOverallCondition = ScaleConditionReport.FoundationOverallCondition;
                Specification.FoundationDrainageCondition = ScaleConditionReport.FoundationDrainageCondition;
                Specification.LoadCellOverallCondition = ScaleConditionReport.LoadCellOverallCondition;
                Specification.LoadCellWiringCondition = ScaleConditionReport.LoadCellWiringCondition;
                Specification.LoadCellConduitCondition = ScaleConditionReport.LoadCellConduitCondition;
                Specification.LoadCellReceiverCondition = ScaleConditionReport.LoadCellReceiverCondition;
                Specification.LoadCellJunctionBoxCondition = ScaleConditionReport.LoadCellJunctionBoxCondition;
                Specification.CheckRodCondition = ScaleConditionReport.CheckRodCondition;
                Specification.TotalizerCondition = ScaleConditionReport.TotalizerCondition;
                Specification.BearingCondition = ScaleConditionReport.BearingCondition;
                Specification.SuspensionLinkCondition = ScaleConditionReport.SuspensionLinkCondition;
                Specification.HydraulicLineCondition = ScaleConditionReport.HydraulicLineCondition;
                Specification.MechanicalPivotCondition = ScaleConditionReport.MechanicalPivotCondition;
                Specification.IndicatorCondition = ScaleConditionReport.IndicatorCondition;
            }
            // Establishment and results-screen fields are stored for every certificate, with no
            // flag check.
            Specification.EstablishmentNumber = EstablishmentInformationRun.EstablishmentNumber;
            Specification.CertDeliveryMethod = EstablishmentInformationRun.CertDeliveryMethod;
            Specification.LanguagePreference = EstablishmentInformationRun.LanguagePreference;
            Specification.TradeSector = ResultsScreenRun.TradeSector;
            Specification.TradeSubSector = ResultsScreenRun.TradeSubSector;
        }

        /// <summary>
        /// Non-vehicle path. It needs an Eccentricity run with at least one test, a non-null
        /// ErrorOfIndicationStrain and a non-null SelectedWeights list.
        /// </summary>
        private void SaveNONVscUncertainty(Options option)
        {
            // The division size is taken at the first test-load range rather than at a single
            // load.
            double verification = Device.GetVerification(RangeOption.TestLoad1);
            // Picks the first test with the smallest load. With tests at 500, 200 and 200, the
            // first 200 test is used.
            var minLoadPoint = Eccentricity.Tests.FirstOrDefault(x => x.TestLoad == Eccentricity.Tests.Min(y => y.TestLoad));
            var weightClasses = SelectedWeights.Select(x => x.Class).ToList();
            
            // Every reading of that test and every error-of-indication point is read as-found, so
            // each must have an as-found result.
            var figuresAsFound = minLoadPoint.Readings.Select(x => x.AsFound.Reading.ActualValue).ToList();
            var figuresAsFound2 = ErrorOfIndicationStrain.Test.TestPoints.Select(x => x.AsFound.Reading.ActualValue).ToList();
            UncertaintyAsFound = UncertaintyCalculations.GetUncertainty(figuresAsFound, figuresAsFound2, verification, weightClasses);

            // As-left uncertainty is computed only for the as-left-after-as-found option. Other
            // options leave UncertaintyAsLeft as it was.
            if (option == Options.AsLeftAfterAsFound)
            {
                // The error-of-indication set is passed as null unless every point has an as-left
                // result.
                var asLeftFigures =
                    minLoadPoint.Readings.Select(x => x.AsLeft.Reading.ActualValue).ToList();
                var asLeftFigures2 = ErrorOfIndicationStrain.Test.TestPoints.TrueForAll(x => x.AsLeft != null) ? ErrorOfIndicationStrain.Test.TestPoints.Select(x => x.AsLeft.Reading.ActualValue).ToList() : null;
                // When the minimum-load test has no readings at all, as-left uncertainty is not
                // computed.
                if (asLeftFigures.Count > 0)
                {
                    UncertaintyAsLeft = UncertaintyCalculations.GetUncertainty(asLeftFigures, asLeftFigures2, verification,
                                                                              weightClasses);



                }
            }
        }

        /// <summary>
        /// Vehicle path. Eccentricity and error of indication are optional here, and missing parts
        /// contribute an empty or null set.
        /// </summary>
        private void SaveVSCUncertainty(Options option)
        {
            // Uses the device's readability at the first range, where the non-vehicle path uses
            // the verification division.
            double verification = Device.GetReadability(RangeOption.TestLoad1);
            // Without an eccentricity test, its part is left out.
            var minLoadPoint = PerformEccentricity && Eccentricity.Tests.Count > 0
                ? Eccentricity.Tests.FirstOrDefault(x => x.TestLoad == Eccentricity.Tests.Min(y => y.TestLoad)) : null;
            var weightClasses = SelectedWeights.Select(x => x.Class).ToList();

            // Mid-span or section layouts give one figure per position that has a mid reading.
            // Other layouts give a near and far pair per position that has both. For example,
            // three positions with both readings give six figures.
            var figuresAsFound = minLoadPoint == null ? new List<double>() :
                                           minLoadPoint.UseMidSpanPositions || minLoadPoint.UseSectionPositions
                                           ? minLoadPoint.Positions.Where(
                                               x => x.MidAsFound != null).Select(x => x.MidAsFound.Reading.ActualValue).ToList()
                                           : minLoadPoint.Positions.Where(
                                               x =>
                                               x.NearAsFound != null && x.FarAsFound != null).SelectMany(
                                                   x =>
                                                   new List<double> { x.NearAsFound.Reading.ActualValue, x.FarAsFound.Reading.ActualValue }).ToList();
            // This set is null when error of indication is off. When it is on, every point needs
            // an as-found result.
            var figuresAsFound2 = PerformErrorOfIndication ? ErrorOfIndication.Test.TestPoints.Select(x => x.AsFound.Reading.ActualValue).ToList() : null;
            

            UncertaintyAsFound = UncertaintyCalculations.GetUncertainty(figuresAsFound, figuresAsFound2, verification, weightClasses);

            if (option == Options.AsLeftAfterAsFound)
            {
                var asLeftFigures = minLoadPoint == null ? new List<double>() :
                     minLoadPoint.UseMidSpanPositions || minLoadPoint.UseSectionPositions
                                            ? minLoadPoint.Positions.Where(
                                                x => x.MidAsLeft != null).Select(x => x.MidAsLeft.Reading.ActualValue).ToList()
                                            : minLoadPoint.Positions.Where(
                                                x =>
                                                x.NearAsLeft != null && x.FarAsLeft != null).SelectMany(
                                                    x =>
                                                    new List<double> { x.NearAsLeft.Reading.ActualValue, x.FarAsLeft.Reading.ActualValue }).ToList();
                // The second set is supplied only when the error-of-indication test is on and
                // every point has an as-left result. As-left uncertainty is computed only if at
                // least one eccentricity figure of a performed eccentricity test was gathered.
                var asLeftFigures2 = PerformErrorOfIndication && ErrorOfIndication.Test.TestPoints.TrueForAll(x => x.AsLeft != null) ? ErrorOfIndication.Test.TestPoints.Select(x => x.AsLeft.Reading.ActualValue).ToList() : null;
                if (minLoadPoint == null || asLeftFigures.Count > 0)
                {
                    UncertaintyAsLeft = UncertaintyCalculations.GetUncertainty(asLeftFigures, asLeftFigures2, verification,
                                                                              weightClasses);


                }
            }
        }

        /// <summary>
        /// Picks the uncertainty path by device kind. Both paths write UncertaintyAsFound, and
        /// UncertaintyAsLeft only for the as-left-after-as-found option.
        /// </summary>
        private void SaveUncertainty(Options option)
        {
            if (Device.IsVehicleDevice)
            {
                SaveVSCUncertainty(option);
            }
            else
            {
                SaveNONVscUncertainty(option);
            }
        }

        public override void Resume()
        {
            base.Resume();
            // Clears any watermark and returns the document type to the normal code, whatever the
            // suspended copy carried. Inspection data is not reloaded here.
            WaterMarkText = null;
            DocumentTypeCode = NormalDocumentTypeCode;
            // A screen's id is its definition's hash code in one process: the ids the file keeps from the process that
            // suspended it name no screen of this one, so the as-found and as-left screens register again as they are asked.
            PendingQuestionsScreenIds.Clear();
            DeviceConfigurationRun?.DeviceConfigurationScreenIds.Clear();
            PerformanceRun?.PerformanceScreenIds.Clear();
            Repeatability?.RepeatabilityScreenIds.Clear();
            ErrorOfIndication?.ErrorOfIndicationScreenIds.Clear();
            ErrorOfIndicationStrain?.ErrorOfIndicationStrainScreenIds.Clear();
            StrainLoad?.StrainLoadScreenIds.Clear();

            //Model upgraded #7 : update the certificates that were saved as an earlier model. equipment type normal is replaced by field std.
            foreach (var weight in SelectedWeights)
            {
                // Certificates saved by an earlier model used equipment type Normal, read back as
                // field standards; this version names both the weight-set type.
                if (weight.Type == PRIRONOR.Certificates.Common.Models.EquipmentType.WeightSet)
                {
                    weight.Type = PRIRONOR.Certificates.Common.Models.EquipmentType.WeightSet;
                }
            }
        }

        /// <summary>
        /// With overwrite, the device is rebuilt as a CLVDevice from the given device. Without it,
        /// an existing device is re-initialized in place. A null device is left null.
        /// </summary>
        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                Device = new CLVDevice(device);
            }
            else if (Device != null)
            {
                Device.Initialize(device);
            }
        }

        /// <summary>
        /// Without overwrite the current Customer is kept as it is, unlike InitializeDevice, which
        /// re-initializes an existing device.
        /// </summary>
        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                Customer = new CertificateCustomer(customer, device);
            }
        }   

        /// <summary>
        /// Replaces InspectionData with the data stored under the current DocumentTypeCode, so that
        /// code must be set before this call.
        /// </summary>
        public void LoadInspectionData()
        {
            InspectionData = CertificateSpecificationData.Load<CLVInspectionData>(DocumentTypeCode);
        }
    }
}
