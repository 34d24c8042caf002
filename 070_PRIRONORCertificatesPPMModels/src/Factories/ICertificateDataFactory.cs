/*
 * Declares a factory contract for certificate model objects, grouped by the certificate section
 * each one fills: calibration data, calibration info, conductivity/TOC tests, flow meter
 * temperature tests and system part info. A few records at the end are not tied to any section.
 * Every method takes no arguments and returns one concrete model type. Code that builds
 * certificates can depend on this interface and leave construction to whichever implementation is
 * supplied.
 */
namespace PRIRONOR.Certificates.PPM.Models.Factories
{
    using PRIRONOR.Certificates.PPM.Models.CalibrationData;
    using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
    using PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest;
    using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;
    using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
    using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
    using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTransmitterUnderTest;

    /// <summary>
    /// Since no method has parameters, any values a model needs must either come from the
    /// implementation or be set on the returned object afterwards.
    /// </summary>
    public interface ICertificateDataFactory
    {
        // CalibrationData
        CalibrationData_TOC_Basic CreateCalibrationDataFor_TocBasic();
        /// <summary>
        /// Each variant has its own method and return type rather than a shared base type. Adding a
        /// variant therefore means adding a member here and to every implementing class.
        /// </summary>
        CalibrationData_TOC_Full CreateCalibrationDataFor_TocFull();
        CalibrationData_2300NA CreateCalibrationDataFor_2300Na();
        CalibrationData_2800SI CreateCalibrationDataFor_2800Si();
        CalibrationData_3000CS CreateCalibrationDataFor_3000Cs();
        CalibrationData_4000TOCe CreateCalibrationDataFor_4000TOCe();

        // CalibrationInfo
        CalibrationInfo CreateCalibrationInfo();
        /// <summary>
        /// The reference models (LED and test point) are built separately from the calibration info
        /// itself, so the caller has to attach them.
        /// </summary>
        CalibrationInfoReference CreateCalibrationInfoReference();
        CalibrationInfoReferenceLED CreateCalibrationInfoReferenceLed();
        CalibrationInfoReferenceTestPoint CreateCalibrationInfoReferenceTestPoint();

        // ConductivityTOCTest
        ConductivityTOCTest_4000TOC CreateConductivityTocTestFor_4000Toc();
        /// <summary>
        /// These cover seven instrument variants, one method per variant: 4000TOC, 4000TOCe,
        /// 450TOC, 5000TOC, 5000TOCe, 5000TOCi and 6000TOCi.
        /// </summary>
        ConductivityTOCTest_4000TOCe CreateConductivityTocTestFor_4000Toce();
        ConductivityTOCTest_450TOC CreateConductivityTocTestFor_450Toc();
        ConductivityTOCTest_5000TOC CreateConductivityTocTestFor_5000Toc();
        ConductivityTOCTest_5000TOCe CreateConductivityTocTestFor_5000ToCe();
        ConductivityTOCTest_5000TOCi CreateConductivityTocTestFor_5000ToCi();
        ConductivityTOCTest_6000TOCi CreateConductivityTocTestFor_6000ToCi();

        // FlowMeterTemperatureTest
        FlowMeterTemperatureTest_4000TOC CreateFlowMeterTemperatureTestFor_4000Toc();
        /// <summary>
        /// These cover the same seven variants as the conductivity/TOC tests above, in the same
        /// order.
        /// </summary>
        FlowMeterTemperatureTest_4000TOCe CreateFlowMeterTemperatureTestFor_4000Toce();
        FlowMeterTemperatureTest_450TOC CreateFlowMeterTemperatureTestFor_450Toc();
        FlowMeterTemperatureTest_5000TOC CreateFlowMeterTemperatureTestFor_5000Toc();
        FlowMeterTemperatureTest_5000TOCe CreateFlowMeterTemperatureTestFor_5000ToCe();
        FlowMeterTemperatureTest_5000TOCi CreateFlowMeterTemperatureTestFor_5000ToCi();
        FlowMeterTemperatureTest_6000TOCi CreateFlowMeterTemperatureTestFor_6000ToCi();

        // SystemPartInfo  
        SystemPartInfo CreateSystemPartInfo();
        /// <summary>
        /// Model, housing and reference are returned as separate objects from the system part info,
        /// so the caller has to link them.
        /// </summary>
        SystemPartInfoModel CreateSystemPartInfoModel();
        SystemPartInfoHousing CreateSystemPartInfoHousing();
        SystemPartInfoReference CreateSystemPartInfoReference();

        // SystemPartInfoSensorUnderTest
        SystemPartInfoSensorUnderTest CreateSystemPartInfoSensorUnderTest();
        /// <summary>
        /// Alongside the general sensor model, there is one sensor model for each of the same seven
        /// variants.
        /// </summary>
        SystemPartInfoSensorUnderTest4000TOC CreateSystemPartInfoSensorUnderTest4000Toc();
        SystemPartInfoSensorUnderTest4000TOCe CreateSystemPartInfoSensorUnderTest4000ToCe();
        SystemPartInfoSensorUnderTest450TOC CreateSystemPartInfoSensorUnderTest450Toc();
        SystemPartInfoSensorUnderTest5000TOC CreateSystemPartInfoSensorUnderTest5000Toc();
        SystemPartInfoSensorUnderTest5000TOCe CreateSystemPartInfoSensorUnderTest5000ToCe();
        SystemPartInfoSensorUnderTest5000TOCi CreateSystemPartInfoSensorUnderTest5000ToCi();
        SystemPartInfoSensorUnderTest6000TOCi CreateSystemPartInfoSensorUnderTest6000ToCi();
        SystemPartInfoSoftware CreateSystemPartInfoSoftware();

        // SystemPartInfoTOCSelect
        SystemPartInfoTOC CreateSystemPartInfoToc();
        /// <summary>
        /// The TOC part info and its selection model come from separate methods.
        /// </summary>
        SystemPartInfoTOCSelect CreateSystemPartInfoTocSelect();


        // SystemPartInfoTransmitterUnderTest
        SystemPartInfoTransmitterUnderTest CreateSystemPartInfoTransmitterUnderTest();
        /// <summary>
        /// Unlike the sensor section, the transmitter section has only the general model plus the
        /// 5000TOC and 5000TOCe variants.
        /// </summary>
        SystemPartInfoTransmitterUnderTest5000TOC CreateSystemPartInfoTransmitterUnderTest5000Toc();
        SystemPartInfoTransmitterUnderTest5000TOCe CreateSystemPartInfoTransmitterUnderTest5000ToCe();
        
        /// <summary>
        /// These three records are not tied to any instrument variant.
        /// </summary>
        OptionInfo CreateOptionInfo();
        SystemDefinitionData CreateSystemDefinitionData();
        TasksPerformedData CreateTasksPerformedData();
    }
}
