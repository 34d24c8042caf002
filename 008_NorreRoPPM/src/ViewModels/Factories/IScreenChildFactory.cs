/*
 * Declares how child view models for the PPM certificate screens are created: system part groups
 * and parts, option infos, and calibration infos and their groups, each tied to a parent view
 * model over IPPMCertificate. Each kind of child has two overloads, one that builds it from a
 * source model and one that takes an existing info object along with a SettingName. The installer
 * resolves this interface to the same singleton ScreenFactory that also serves IScreenFactory.
 */
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.SystemDefinition.SystemParts;
using NorreRo.PPM.ViewModels.TasksPerformed;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using System.Collections.Generic;

namespace NorreRo.PPM.ViewModels.Factories
{
    public interface IScreenChildFactory
    {
        GroupedSystemPartInfoBaseVM CreateSystemPartGroup(BaseVM<IPPMCertificate> parentVm, string groupName, IEnumerable<SystemPartInfoBaseVM> systemParts);
        SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPPMCertificate> parentVm, SystemPart systemPart);
        SystemPartInfoBaseVM CreateSystemPart(BaseVM<IPPMCertificate> parentVm, SystemPartInfoBase systemPart, SettingName settingName);

        OptionInfoVM CreateOptionInfo(BaseVM<IPPMCertificate> parentVm, ModelOption modelOption);
        OptionInfoVM CreateOptionInfo(BaseVM<IPPMCertificate> parentVm, OptionInfo optionInfo, SettingName settingName);

        CalibrationInfoBaseVM CreateCalibrationInfo(BaseVM<IPPMCertificate> parentVm, CalibrationTest calibrationTest, string sectionName);
        CalibrationInfoBaseVM CreateCalibrationInfo(BaseVM<IPPMCertificate> parentVm, CalibrationInfoBase calibrationInfo, SettingName settingName);
        /// <summary>
        /// Group creators take child view models that are already created, along with a group name.
        /// </summary>
        GroupedRowCalibrationInfoBaseVM CreateCalibrationInfoGroup(BaseVM<IPPMCertificate> parentVm, string groupName, IEnumerable<CalibrationInfoBaseVM> calibrationInfos);
    }
}
