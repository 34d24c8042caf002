/*
 * Backs the tasks-completed screen for the 3000CS certificate data type: a list of task option
 * view models plus a free-text comment of up to 100 characters. On initialization, a resumed
 * certificate's stored data supplies the tasks, and otherwise the settings lookup for the device
 * model does. Each task is then initialized. When the parent saves, the screen's state is copied
 * into a newly created data object that replaces the certificate's TasksCompletedData. Validity
 * and messages roll up from the tasks.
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
    public class TasksCompleted_3000CS_VM : BaseChildVM<IPSCRCertificate, TasksCompletedVM>
    {

        #region Bound Properties
        /// <summary>
        /// InitializeViewModel appends to this list without clearing it, so a second call would add
        /// each task again.
        /// </summary>
        public List<OptionInfoVM> Tasks { get; set; } = new List<OptionInfoVM>();
        #endregion
        #region Constructor

        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

        public TasksCompleted_3000CS_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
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
                // Scalar fields such as Comments are mapped only when the stored data is the
                // 3000CS type, but the task list below is rebuilt from whatever data is stored.
                if (CurrentCertificate.TasksCompletedData is TasksCompletedData_3000CS)
                {
                    _mapper.Map(CurrentCertificate.TasksCompletedData, this);
                }

                // A null TasksCompletedData makes the whole chain null, so the ?? falls back to an
                // empty sequence and the screen starts with no tasks.
                Tasks.AddRange(CurrentCertificate.TasksCompletedData?.Tasks.Select(
                    si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si, SettingName.TasksCompleted))) ??
                    Enumerable.Empty<OptionInfoVM>());

            }
            else
            {
                // A new certificate takes its options from the general TasksCompleted settings for
                // its device model, and a null result also yields no tasks.
                Tasks.AddRange(PSCRSettings.GetOptions(SettingName.TasksCompleted, SettingType.General, CurrentCertificate.Device.Model)?.Select(
                        si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si))) ??
                    Enumerable.Empty<OptionInfoVM>());
            }
            foreach (var si in Tasks)
            {
                si.InitializeViewModel();
            }
        }

        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            // A fresh object is built on every save, so earlier data is replaced rather than
            // merged and removed tasks do not linger.
            var tasksCompletedData = _certificateDataFactory.CreateTasksCompletedDataFor_3000CS();

            CurrentCertificate.TasksCompletedData = _mapper.Map(this, tasksCompletedData);
            CurrentCertificate.TasksCompletedData.Tasks.AddRange(Tasks.Select(si => _mapper.Map(si, _certificateDataFactory.CreateOptionInfo())));

            // The base handler runs only after the certificate's data has been filled in.
            base.ParentSaved(sender, args);
        }
        #endregion
        #region IValidate implementation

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
        /// An empty task list passes All, so validity then rests on the base check alone.
        /// </summary>
        public override bool IsValid => base.IsValid && Tasks.All(si => si.IsValid);
        #endregion
        #region Comments
        private string _comments;
        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                // Returning early on an unchanged value avoids redundant change notifications.
                if (_comments == value)
                {
                    return;
                }


                _comments = value;
                RaisePropertyChanged(() => Comments);
                // The length counter derives from Comments, so it must be re-announced for the
                // view to refresh it.
                RaisePropertyChanged(() => CommentsLength);
            }
        }

        /// <summary>
        /// A 42-character comment gives "42/100", and a null or empty one gives "0/100".
        /// </summary>
        public string CommentsLength => $"{(!string.IsNullOrEmpty(Comments) ? Comments.Length : 0 )}/{100}";

        #endregion
    }

    public class TasksCompleted_3000CS_VMValidator : MiraCalBaseValidator<TasksCompleted_3000CS_VM>
    {
        public TasksCompleted_3000CS_VMValidator()
        {
            // This matches the 100-character limit shown by CommentsLength; the message is a key
            // string.
            RuleFor(x => x.Comments).Length(0, 100).WithMessage("RuleMaxLen100_Comments");
        }
    }
}
