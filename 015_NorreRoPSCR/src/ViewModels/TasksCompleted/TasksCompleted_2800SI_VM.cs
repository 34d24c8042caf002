/*
 * Keeps the tasks-completed checklist for another screen variant. It fills child option view
 * models from saved certificate data when resuming, or from the device model's configured options
 * otherwise. On the parent's save it stores them as this variant's data. A comments field with a
 * length counter is validated to at most 100 characters, and validity and messages are aggregated
 * across all tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.TasksCompletedData;
using PRIRONOR.TypeMapping;
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Common;
using NorreRo.PSCR.ViewModels.Factories;
using NorreRo.PSCR.LookupFiles;
using FluentValidation;

namespace NorreRo.PSCR.ViewModels.TasksCompleted
{
	public class TasksCompleted_2800SI_VM : BaseChildVM<IPSCRCertificate, TasksCompletedVM>
	{
        private readonly ITypeMapper _mapper;
		private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IScreenChildFactory _screenChildFactory;

		public List<OptionInfoVM> Tasks { get; set; } = new List<OptionInfoVM>();

		public TasksCompleted_2800SI_VM(
			IPSCRCertificate certificate, 
			IProxy proxy, 
			ICertificateNavigation navigation, 
			ILanguageInstance language, 
			string screenName, 
			IDateTimeFormatProvider dateTimeFormatProvider, 
			ITypeMapper mapper, 
			ICertificateDataFactory certificateDataFactory, 
            IScreenChildFactory screenChildFactory,
			TasksCompletedVM parentVm) 
			: base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
		{
            _mapper = mapper;
			_certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
		}

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			// Resumed certificates rebuild from stored data, while new ones use the configured
			// options.
			if (CurrentCertificate.IsResumed)
			{
				// The type check limits which stored data restores Comments and similar fields,
				// but the tasks are taken from any stored data.
				if (CurrentCertificate.TasksCompletedData is TasksCompletedData_2800SI)
				{
					_mapper.Map(CurrentCertificate.TasksCompletedData, this);
				}
				// Null stored data produces no tasks rather than a null argument to AddRange.
				Tasks.AddRange(CurrentCertificate.TasksCompletedData?.Tasks.Select(si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si, SettingName.TasksCompleted))) ?? Enumerable.Empty<OptionInfoVM>());
			}
			else
			{
				Tasks.AddRange(
					PSCRSettings.GetOptions(SettingName.TasksCompleted, SettingType.General, CurrentCertificate.Device.Model)
					?.Select(si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si))) 
					?? Enumerable.Empty<OptionInfoVM>());
			}

            // Each child is initialized once, after every task has been added.
            foreach (var vm in Tasks)
            {
                vm.InitializeViewModel();
            }
		}

		protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
		{
			var data = _certificateDataFactory.CreateTasksCompletedDataFor_2800SI();
			// A fresh data object replaces whatever the certificate held before, and the tasks are
			// then appended to it.
			CurrentCertificate.TasksCompletedData = _mapper.Map(this, data);
			CurrentCertificate.TasksCompletedData.Tasks.AddRange(Tasks.Select(si => _mapper.Map(si, _certificateDataFactory.CreateOptionInfo())));

			// Called last so that base processing sees the data just written.
			base.ParentSaved(sender, args);
		}

        public override IEnumerable<Message> GetChildMessages()
        {
            // Flattens every child's messages into one sequence for the parent screen.
            return Tasks.SelectMany(si => si.Messages);
        }

		public bool IsTasks => Tasks?.Any() ?? false;
        
        public bool IsCommentsVisible => Tasks?.Any(sc => sc.IsCommentsVisible) ?? false;

        /// <summary>
        /// With no tasks, validity depends only on the base check.
        /// </summary>
        public override bool IsValid => base.IsValid && Tasks.All(si => si.IsValid);

        private string _comments;
        public string Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                if (_comments == value)
                    return;
                
                _comments = value;
                RaisePropertyChanged(() => Comments);
                // The counter depends on Comments, so it must be refreshed on every change.
                RaisePropertyChanged(() => CommentsLength);
            }
        }
        /// <summary>
        /// For example, a 12-character comment shows "12/100", and null shows "0/100".
        /// </summary>
        public string CommentsLength => $"{(!String.IsNullOrEmpty(Comments) ? Comments.Length : 0)}/{100}";
	}

	public class TasksCompleted_2800SI_VMValidator : MiraCalBaseValidator<TasksCompleted_2800SI_VM>
    {
		public TasksCompleted_2800SI_VMValidator()
		{
			RuleFor(x => x.Comments).Length(0, 100).WithMessage("RuleMaxLen100_Comments");
		}
    }
}
