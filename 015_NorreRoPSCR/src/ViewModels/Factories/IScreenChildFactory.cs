/*
 * Declares a factory contract for child view models bound to an IPSCRCertificate, each built from
 * a parent view model or from certificate model data; the interface only fixes parameters and
 * result types.
 */
using System.Windows;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.CalibrationData;
using NorreRo.PSCR.ViewModels.Customer;
using NorreRo.PSCR.ViewModels.SiteQualification;
using NorreRo.PSCR.ViewModels.TasksCompleted;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using MT.CastleWindsor.Extensions;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.Factories
{
    public interface IScreenChildFactory
    {
        BaseVM<IPSCRCertificate> CreateSystemDefinition(CustomerVM customerVm);

        /// <summary>
        /// Two overloads build a SystemPartVM: one from a SystemPart alone, the other from a
        /// SystemPartBase paired with a SettingName.
        /// </summary>
        SystemPartVM CreateSystemPart(BaseVM<IPSCRCertificate> parentVm, SystemPart systemPart);

        SystemPartVM CreateSystemPart(BaseVM<IPSCRCertificate> parentVm, SystemPartBase systemPart,
            SettingName settingName);

        /// <summary>
        /// OptionInfoVM likewise comes either from a ModelOption or from an OptionInfo paired with
        /// a SettingName.
        /// </summary>
        OptionInfoVM CreateOptionInfo(BaseVM<IPSCRCertificate> parentVm, ModelOption modelOption);

        OptionInfoVM CreateOptionInfo(BaseVM<IPSCRCertificate> parentVm, OptionInfo optionInfo,
            SettingName settingName);

        /// <summary>
        /// These methods take a concrete parent view model but return only
        /// BaseVM&lt;IPSCRCertificate&gt;, so callers receive the base type.
        /// </summary>
        BaseVM<IPSCRCertificate> CreateInstallationSiteCriteria(SiteQualificationVM parentVm);

        BaseVM<IPSCRCertificate> CreateInstallationSiteEnvironmentCriteria(SiteQualificationVM parentVm);

        BaseVM<IPSCRCertificate> CreateCalibrationData(CalibrationDataVM parentVm);

        BaseVM<IPSCRCertificate> CreateTasksCompletedData(TasksCompletedVM parentVm);
    }
}
