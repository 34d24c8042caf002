/*
 * Backs a certificate screen that lists the tasks performed and holds one comment text. On start
 * it restores its fields and task list from a resumed certificate's saved data, or else builds the
 * task list from the general settings for the device model and maintenance type. Each task is then
 * a child view model that takes part in validity, messages and comment visibility. On save, fresh
 * certificate data is created and both this screen and each task are mapped into it. The validator
 * caps the comment length only while some task shows comments.
 */
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.TypeMapping;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.PPM.ViewModels.TasksPerformed
{
	public class TasksPerformedVM : BaseVM<IPPMCertificate>
	{
		readonly ITypeMapper _mapper;
		readonly ICertificateDataFactory _certificateDataFactory;
		readonly IScreenChildFactory _screenChildFactory;
		string _comments;

		public TasksPerformedVM(IPPMCertificate certificate, IProxy proxy, ICertificateNavigation navigation, PRIRONOR.Certificates.Common.Utils.ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
		{
			_mapper = mapper;
			_certificateDataFactory = certificateDataFactory;
			_screenChildFactory = screenChildFactory;
			// Moving to the next screen first asks the certificate's specification to verify
			// changes against this view model.
			OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);
			Header = new HeaderVM(this, ScreenName);
			Footer = new FooterVM(this);
		}

		protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
		{
			base.TranslationsChanged(translations);
			// Both labels are looked up in Translations, so they must be re-raised whenever the
			// translations change.
			RaisePropertyChanged("YesDescription");
			RaisePropertyChanged("NoDescription");
		}

		public List<OptionInfoVM> Tasks { get; set; } = new List<OptionInfoVM>();

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();
			if (CurrentCertificate.IsResumed && CurrentCertificate.TasksPerformed != null)
			{
				// A resumed certificate restores this screen's own fields first, then rebuilds the
				// task list from the saved tasks; one suspended before this screen starts as a new one.
				_mapper.Map(CurrentCertificate.TasksPerformed, this);
				Tasks.AddRange(CurrentCertificate.TasksPerformed?.Tasks.Select(si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si, SettingName.TasksPerformed))) ?? Enumerable.Empty<OptionInfoVM>());
			}
			else
			{
				// A null options result leaves the task list empty instead of throwing.
				Tasks.AddRange(PPMSettings.GetOptions(SettingName.TasksPerformed, SettingType.General, CurrentCertificate.Device.Model, CurrentCertificate.Customer.MaintenanceType)?.Select(si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si))) ?? Enumerable.Empty<OptionInfoVM>());
			}
			// Children are initialized only after mapping, so they start from the restored or
			// default values.
			foreach (var si in Tasks)
				si.InitializeViewModel();
		}

		protected override void Save()
		{
			// New data objects are created on every save, so earlier saved task lists are replaced
			// rather than appended to.
			var data = _certificateDataFactory.CreateTasksPerformedData();
			CurrentCertificate.TasksPerformed = _mapper.Map(this, data);
			CurrentCertificate.TasksPerformed.Tasks.AddRange(Tasks.Select(si => _mapper.Map(si, _certificateDataFactory.CreateOptionInfo())));
			// The base save runs last, once the certificate already holds this screen's data.
			base.Save();
		}

		/// <summary>
		/// The first task's OptionType picks the key: "Done" gives "Label_Done", and a null type
		/// gives "Label_Yes".
		/// </summary>
		public string YesDescription => Translations["Label_" + Tasks.Select(t => t.OptionType ?? "Yes").FirstOrDefault()];
		/// <summary>
		/// A type of "Done" gives "Label_NotDone", while a blank or null type gives "Label_No".
		/// </summary>
		public string NoDescription => Translations["Label_" + Tasks.Select(t => String.IsNullOrWhiteSpace(t.OptionType) ? "No" : "Not" + t.OptionType).FirstOrDefault()];
		public bool IsTasks => Tasks?.Any() == true;
		public bool IsCommentsVisible => Tasks?.Any(sc => sc.IsCommentsVisible) == true;
		public bool IsGlobalCommentsVisible => !IsCommentsVisible;
		/// <summary>
		/// An empty task list counts as valid here, because All is true when there are no tasks.
		/// </summary>
		public override bool IsValid => base.IsValid && Tasks.All(si => si.IsValid);
		/// <summary>
		/// The equality check skips redundant notifications, and CommentsLength is raised as well
		/// because it is derived from Comments.
		/// </summary>
		public string Comments { get { return _comments; } set { if (_comments == value)return;_comments = value; RaisePropertyChanged(() => Comments); RaisePropertyChanged(() => CommentsLength); } }
		/// <summary>
		/// The counter's limit is fixed at 500, while the validator caps Comments at
		/// 100 and only when IsCommentsVisible; for example, 120
		/// characters shows "120/500" and still fails validation.
		/// </summary>
		public string CommentsLength => $"{(!string.IsNullOrEmpty(Comments) ? Comments.Length : 0)}/{500}";

		/// <summary>
		/// Gathers every task's messages into one sequence for the screen.
		/// </summary>
		public override IEnumerable<Message> GetChildMessages() =>
			Tasks.SelectMany(si => si.Messages);
	}

	public class TasksPerformedVMValidator : MiraCalBaseValidator<TasksPerformedVM>
	{
		public TasksPerformedVMValidator()
		{
			RuleFor(x => x.Comments).Length(0, 100).When(vm => vm.IsCommentsVisible).WithMessage("RuleMaxLen100_Comments", "100", char.MinValue.ToString()); ;
		}
	}
}
