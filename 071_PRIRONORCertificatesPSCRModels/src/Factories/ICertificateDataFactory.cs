/*
 * Declares one creation method for each model object the certificate uses, grouped by certificate
 * section. Most sections have one method per analyzer model (2300NA, 2800SI, 3000CS, GPRO500,
 * GPRO500CUSTOM). Environment criteria and calibration data exist only for the first three models,
 * so no GPRO500 variants are offered for them. Callers pick the method matching the device's model
 * and store the result in the section's base-typed slot. System parts, option entries and site
 * qualification data are model-independent.
 */
using PRIRONOR.Certificates.PSCR.Models.CalibrationData;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteEnvironmentCriteriaData;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using PRIRONOR.Certificates.PSCR.Models.TasksCompletedData;

namespace PRIRONOR.Certificates.PSCR.Models.Factories
{
    public interface ICertificateDataFactory
    {
        SystemDefinitionData_2300NA CreateSystemDefinitionFor_2300NA();
        SystemDefinitionData_3000CS CreateSystemDefinitionFor_3000CS();
        SystemDefinitionData_2800SI CreateSystemDefinitionFor_2800SI();
        SystemDefinitionData_GPRO500 CreateSystemDefinitionFor_GPRO500();
        SystemDefinitionData_GPRO500CUSTOM CreateSystemDefinitionFor_GPRO500CUSTOM();

        /// <summary>
        /// These creators build the parts that make up a system definition, each returned as its
        /// concrete type.
        /// </summary>
        SystemPartBase CreateSystemPart();
        SystemPartSCK CreateSystemPartSck();
        SystemPartSCKLocation CreateSystemPartSckLocation();
        SystemPartSW CreateSystemPartSw();
        SystemPartTag CreateSystemPartTag();
        SystemPartTagLocation CreateSystemPartTagLocation();

        /// <summary>
        /// OptionInfo is the element type of the site-criteria and site-environment-criteria lists.
        /// </summary>
        OptionInfo CreateOptionInfo();

        /// <summary>
        /// Return types derive from InstallationSiteCriteriaDataBase, so each result fits a
        /// base-typed slot.
        /// </summary>
        InstallationSiteCriteriaData_2300NA CreateInstallationSiteCriteriaDataFor_2300NA();
        InstallationSiteCriteriaData_2800SI CreateInstallationSiteCriteriaDataFor_2800SI();
        InstallationSiteCriteriaData_3000CS CreateInstallationSiteCriteriaDataFor_3000CS();
        InstallationSiteCriteriaData_GPRO500 CreateInstallationSiteCriteriaDataFor_GPRO500();
        InstallationSiteCriteriaData_GPRO500CUSTOM CreateInstallationSiteCriteriaDataFor_GPRO500CUSTOM();

        /// <summary>
        /// Only three models have environment criteria, matching the XmlInclude list on the base
        /// class.
        /// </summary>
        InstallationSiteEnvironmentCriteriaData_2300NA CreateInstallationSiteEnvironmentCriteriaDataFor_2300NA();
        InstallationSiteEnvironmentCriteriaData_2800SI CreateInstallationSiteEnvironmentCriteriaDataFor_2800SI();
        InstallationSiteEnvironmentCriteriaData_3000CS CreateInstallationSiteEnvironmentCriteriaDataFor_3000CS();

        SiteQualificationData CreateSiteQualificationData();

        /// <summary>
        /// Only three models have calibration data, matching the XmlInclude list on
        /// CalibrationDataBase.
        /// </summary>
        CalibrationData_2300NA CreateCalibrationDataFor_2300NA();
        CalibrationData_2800SI CreateCalibrationDataFor_2800SI();
        CalibrationData_3000CS CreateCalibrationDataFor_3000CS();

        /// <summary>
        /// All five models have task data.
        /// </summary>
        TasksCompletedData_2300NA CreateTasksCompletedDataFor_2300NA();
        TasksCompletedData_2800SI CreateTasksCompletedDataFor_2800SI();
        TasksCompletedData_3000CS CreateTasksCompletedDataFor_3000CS();
        TasksCompletedData_GPRO500 CreateTasksCompletedDataFor_GPRO500();
        TasksCompletedData_GPRO500CUSTOM CreateTasksCompletedDataFor_GPRO500CUSTOM();



    }
}
