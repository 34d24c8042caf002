/*
 * Backs the tasks-completed screen for the GPRO500CUSTOM certificate data type, which holds only a
 * list of task option view models. On initialization, the tasks come from the stored data of a
 * resumed certificate, or else from the settings lookup for the device model, and each one is then
 * initialized. When the parent saves, a newly created data object receives the mapped screen state
 * and its tasks and replaces the certificate's TasksCompletedData. Validity and messages are
 * gathered from the tasks.
 */
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.TasksCompletedData;
using PRIRONOR.TypeMapping;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.PSCR.ViewModels.TasksCompleted
{
    public class TasksCompleted_GPRO500CUSTOM_VM : BaseChildVM<IPSCRCertificate, TasksCompletedVM>
    {

        #region Bound Properties
        /// <summary>
        /// Each call to InitializeViewModel adds to this list without clearing it first.
        /// </summary>
        public List<OptionInfoVM> Tasks { get; set; } = new List<OptionInfoVM>();
        #endregion
        #region Constructor

        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        public TasksCompleted_GPRO500CUSTOM_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory, TasksCompletedVM parentVm) :
            base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }
        #endregion
        #region Initialization and save
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            if (CurrentCertificate.IsResumed)
            {
                // Other fields are mapped from the stored data only when it is the GPRO500CUSTOM
                // type, while the tasks below are read from any stored data.
                if (CurrentCertificate.TasksCompletedData is TasksCompletedData_GPRO500CUSTOM)
                {
                    _mapper.Map(CurrentCertificate.TasksCompletedData, this);
                }

                // If TasksCompletedData is null, the null-conditional chain yields null and an
                // empty sequence is added instead.
                Tasks.AddRange(CurrentCertificate.TasksCompletedData?.Tasks.Select(
                    si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si, SettingName.TasksCompleted))) ??
                    Enumerable.Empty<OptionInfoVM>());

            }
            else
            {
                // For a new certificate, the general TasksCompleted options for the device model
                // seed the list, and a null result adds nothing.
                Tasks.AddRange(PSCRSettings.GetOptions(SettingName.TasksCompleted, SettingType.General, CurrentCertificate.Device.Model)?.Select(
                        si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si))) ??
                    Enumerable.Empty<OptionInfoVM>());
            }
            // Children are initialized only after the whole list is built, whichever branch filled
            // it.
            foreach (var si in Tasks)
            {
                si.InitializeViewModel();
            }
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            // Replacing the data object on each save means tasks from an earlier save never
            // accumulate.
            var tasksCompletedData = _certificateDataFactory.CreateTasksCompletedDataFor_GPRO500CUSTOM();

            CurrentCertificate.TasksCompletedData = _mapper.Map(this, tasksCompletedData);
            // Each task is mapped onto its own new option object, and list order is kept.
            CurrentCertificate.TasksCompletedData.Tasks.AddRange(Tasks.Select(si => _mapper.Map(si, _certificateDataFactory.CreateOptionInfo())));

            base.ParentSaved(sender, args);
        }
        #endregion
        #region IValidate implementation

        /// <summary>
        /// Flattens every task's messages into a single sequence for the parent's validation.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Tasks.SelectMany(
                        si => si.Messages);
        }

        #endregion

        #region View helper props

        public bool IsTasks => Tasks?.Any() ?? false;

        public bool IsCommentsVisible => Tasks?.Any(sc => sc.IsCommentsVisible) ?? false;

        /// <summary>
        /// With no tasks, All returns true, so only the base check decides.
        /// </summary>
        public override bool IsValid => base.IsValid && Tasks.All(si => si.IsValid);
        #endregion
    }

    public class TasksCompleted_GPRO500CUSTOM_VMValidator : MiraCalBaseValidator<TasksCompleted_GPRO500CUSTOM_VM>
    {
        /// <summary>
        /// No rules are added here, so only rules the base validator defines apply.
        /// </summary>
        public TasksCompleted_GPRO500CUSTOM_VMValidator()
        {
        }
    }
}
