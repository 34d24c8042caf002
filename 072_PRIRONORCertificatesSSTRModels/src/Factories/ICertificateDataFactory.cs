/*
 * Declares a factory that hands out new SSTR certificate data objects. It makes one system
 * definition per instrument type, plus solution, TOC measurement, reading, response efficiency and
 * acceptance data, so callers never build these models themselves.
 */
using Castle.Core;
using Castle.Core.Logging;
using Castle.MicroKernel;
using Castle.MicroKernel.Lifestyle;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.SSTR.Models;

namespace PRIRONOR.Certificates.SSTR.Models.Factories
{
    public interface ICertificateDataFactory
    {
        SystemDefinition4000TOC CreateSystemDefinitionFor4000TOC();

        SystemDefinition4000TOCe CreateSystemDefinitionFor4000TOCe();

        SystemDefinition450TOC CreateSystemDefinitionFor450TOC();

        SystemDefinition5000TOCe CreateSystemDefinitionFor5000TOCe();

        SystemDefinition5000TOCi CreateSystemDefinitionFor5000TOCi();

        SystemDefinition6000TOCi CreateSystemDefinitionFor6000TOCi();

        SolutionData CreateSolutionData();

        SolutionItem CreateSolutionItem();

        TOCMeasurementData CreateTocMeasurementData();

        TOCMeasurementItem CreateTocMeasurementItem();

        ReadingItem CreateReadingItem();

        /// <summary>
        /// TOCMeasurementItem, this type and TOCMeasurementItem6000TOCi all derive from
        /// TOCMeasurementItemBase, so whichever one is created can go into
        /// TOCMeasurementData.Measurements.
        /// </summary>
        TOCMeasurementItem5000TOCi CreateTocMeasurementItem5000TOCi();

        TOCMeasurementItem6000TOCi CreateTocMeasurementItem6000TOCi();

        ResponseEfficiencyData CreateResponseEfficiencyData();

        AcceptanceData CreateAcceptanceData();
    }
}
