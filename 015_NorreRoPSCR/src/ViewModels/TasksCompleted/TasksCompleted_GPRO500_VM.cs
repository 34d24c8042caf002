/*
 * Backs a screen that collects a list of option items and seven backup values: five nullable
 * decimals and two strings. InitializeViewModel fills Tasks and, for a resumed certificate, the
 * backup values. They come from the certificate's stored data, or for a new certificate from the
 * option list configured for the device model. ParentSaved builds a fresh data object, maps this
 * view model and every child into it and sets the certificate's TasksCompletedData to the result.
 * Validity and messages combine this view model's own state with every child in Tasks, and the
 * companion validator supplies the required and range rules for the backup values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using FluentValidation;
using ISFS.WPF.Core;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.TasksCompletedData;
using PRIRONOR.TypeMapping;

namespace NorreRo.PSCR.ViewModels.TasksCompleted
{
    /// <summary>
    /// Child VM to manage the entry of all Tasks completed steps.
    /// </summary>
    public class TasksCompleted_GPRO500_VM : BaseChildVM<IPSCRCertificate, TasksCompletedVM>
    {
        #region Fields

        /// <summary>
        /// Map(source, destination) copies values between view models and certificate data in both
        /// directions.
        /// </summary>
        private readonly ITypeMapper _mapper;
        private readonly ICertificateDataFactory _certificateDataFactory;
        /// <summary>
        /// Creates the OptionInfoVM children that wrap each option item.
        /// </summary>
        private readonly IScreenChildFactory _screenChildFactory;

        /// <summary>
        /// Backing fields for the backup properties below; each is null until loaded or entered.
        /// </summary>
        private decimal? _backupOplValue;
        private decimal? _backupTemperatureInputSensor4mA;
        private decimal? _backupTemperatureInputSensor20mA;
        private decimal? _backupPressureInputSensor4mA;
        private decimal? _backupPressureInputSensor20mA;
        private string _backupPurgeFlowInstrument;
        private string _backupPurgeFlowProcess;

        #endregion

        #region Ctor

        public TasksCompleted_GPRO500_VM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
                                         IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory,
                                         IScreenChildFactory screenChildFactory, TasksCompletedVM parentVm)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }

        #endregion

        #region Properties

        /// <summary>
        /// InitializeViewModel appends to this list rather than replacing its contents.
        /// </summary>
        public List<OptionInfoVM> Tasks { get; set; } = new List<OptionInfoVM>();

        #endregion

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            #region Load Or Create

            // A resumed certificate restores its saved entries; a new one starts from the options
            // configured in the settings.
            if (CurrentCertificate.IsResumed)
            {
                // Backup values are copied only when the stored data is the GPRO500 type; for any
                // other type they stay null and the required rules report them. Tasks are loaded
                // whatever the type.
                if (CurrentCertificate.TasksCompletedData is TasksCompletedData_GPRO500)
                    _mapper.Map(CurrentCertificate.TasksCompletedData, this);

                // A null TasksCompletedData makes the ?. chain yield null, so ?? adds nothing and
                // Tasks stays empty. Each stored item gets a new child from the factory, and the
                // mapper then copies the stored values into that child.
                Tasks.AddRange(CurrentCertificate.TasksCompletedData?.Tasks.Select(si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si, SettingName.TasksCompleted))) ?? Enumerable.Empty<OptionInfoVM>());
            }
            else
            {
                // A null result from the settings lookup likewise leaves Tasks empty.
                Tasks.AddRange(PSCRSettings.GetOptions(SettingName.TasksCompleted, SettingType.General, CurrentCertificate.Device.Model)?.Select(si => _mapper.Map(si, _screenChildFactory.CreateOptionInfo(this, si))) ?? Enumerable.Empty<OptionInfoVM>());
            }

            #endregion

            // Children are initialized only after the whole list is built.
            foreach (OptionInfoVM sivm in Tasks)
                sivm.InitializeViewModel();
        }

        /// <summary>
        /// Each save replaces the certificate's tasks data with a newly built object rather than
        /// updating the old one.
        /// </summary>
        protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
        {
            #region Save routine

            TasksCompletedData_GPRO500 tcd = _certificateDataFactory.CreateTasksCompletedDataFor_GPRO500();

            // The backup properties are mapped into tcd. The Tasks list of the returned object is
            // then filled, so the factory's object must come with a non-null Tasks list.
            CurrentCertificate.TasksCompletedData = _mapper.Map(this, tcd);
            // Each child is mapped into a fresh option info object, which keeps the order of
            // Tasks.
            CurrentCertificate.TasksCompletedData.Tasks.AddRange(Tasks.Select(si => _mapper.Map(si, _certificateDataFactory.CreateOptionInfo())));

            #endregion

            #region Serialization formatting

            // The base save runs before the number formats are set below.
            base.ParentSaved(sender, args);

            // The formats are set on tcd, the object handed to the mapper. As a .NET numeric
            // format, "F4" gives four decimal places, so 12.5 becomes "12.5000", matching the
            // four-place limits in the validator.
            tcd.BackupOplValue.Format = tcd.BackupTemperatureInputSensor4mA.Format = tcd.BackupTemperatureInputSensor20mA.Format = tcd.BackupPressureInputSensor4mA.Format = tcd.BackupPressureInputSensor20mA.Format = "F4";

            #endregion
        }

        /// <summary>
        /// Flattens the messages of every child; with no children the sequence is empty.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Tasks.SelectMany(si => si.Messages);
        }

        #region UI-bound Properties

        /// <summary>
        /// True when at least one option item is loaded; the null guard yields false if Tasks is
        /// null.
        /// </summary>
        public bool IsTasks => Tasks?.Any() ?? false;

        /// <summary>
        /// True as soon as any single child shows its comments.
        /// </summary>
        public bool IsCommentsVisible => Tasks?.Any(sc => sc.IsCommentsVisible) ?? false;

        #region Experience properties

        /// <summary>
        /// All returns true for an empty list, so with no tasks only the base validity counts.
        /// </summary>
        public override bool IsValid => base.IsValid && Tasks.All(si => si.IsValid);

        #endregion

        #region Formatting Properties

        /// <summary>
        /// Step values read again from the screen formatting settings on every get.
        /// </summary>
        public decimal Incrementation => PSCRSettings.GetFormatting(SettingName.TasksCompleted, SettingType.Screen).Incrementation;

        public decimal Decrementation => PSCRSettings.GetFormatting(SettingName.TasksCompleted, SettingType.Screen).Decrementation;

        #endregion

        #region Screen

        /// <summary>
        /// The equality check skips the change notification when the value is unchanged, including
        /// null set to null.
        /// </summary>
        public decimal? BackupOplValue
        {
            get { return _backupOplValue; }
            set
            {
                if (_backupOplValue == value)
                    return;

                _backupOplValue = value;
                RaisePropertyChanged(() => BackupOplValue);
            }
        }

        public decimal? BackupTemperatureInputSensor4mA
        {
            get { return _backupTemperatureInputSensor4mA; }
            set
            {
                if (_backupTemperatureInputSensor4mA == value)
                    return;

                _backupTemperatureInputSensor4mA = value;
                RaisePropertyChanged(() => BackupTemperatureInputSensor4mA);
            }
        }

        public decimal? BackupTemperatureInputSensor20mA
        {
            get { return _backupTemperatureInputSensor20mA; }
            set
            {
                if (_backupTemperatureInputSensor20mA == value)
                    return;

                _backupTemperatureInputSensor20mA = value;
                RaisePropertyChanged(() => BackupTemperatureInputSensor20mA);
            }
        }

        public decimal? BackupPressureInputSensor4mA
        {
            get { return _backupPressureInputSensor4mA; }
            set
            {
                if (_backupPressureInputSensor4mA == value)
                    return;

                _backupPressureInputSensor4mA = value;
                RaisePropertyChanged(() => BackupPressureInputSensor4mA);
            }
        }

        public decimal? BackupPressureInputSensor20mA
        {
            get { return _backupPressureInputSensor20mA; }
            set
            {
                if (_backupPressureInputSensor20mA == value)
                    return;

                _backupPressureInputSensor20mA = value;
                RaisePropertyChanged(() => BackupPressureInputSensor20mA);
            }
        }

        /// <summary>
        /// Strings are compared by value, so setting identical text raises no notification.
        /// </summary>
        public string BackupPurgeFlowInstrument
        {
            get { return _backupPurgeFlowInstrument; }
            set
            {
                if (_backupPurgeFlowInstrument == value)
                    return;

                _backupPurgeFlowInstrument = value;
                RaisePropertyChanged(() => BackupPurgeFlowInstrument);
            }
        }

        public string BackupPurgeFlowProcess
        {
            get { return _backupPurgeFlowProcess; }
            set
            {
                if (_backupPurgeFlowProcess == value)
                    return;

                _backupPurgeFlowProcess = value;
                RaisePropertyChanged(() => BackupPurgeFlowProcess);
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Rules for the backup values; each message text is a key.
    /// </summary>
    public class TasksCompleted_GPRO500_VMValidator : MiraCalBaseValidator<TasksCompleted_GPRO500_VM>
    {
        #region Ctor

        public TasksCompleted_GPRO500_VMValidator()
        {
            // The !x.HasValue branch lets null pass the range rule, so a missing value gets only
            // the required message. The range is inclusive from -9999.9999 to 9999.9999, so 10000
            // fails with the range key and 9999.9999 passes.
            RuleFor(x => x.BackupOplValue)
                .NotEmpty().WithMessage("RuleReq_OplValue")
                .Must((vm, x) => (x.HasValue && x.Value >= -9999.9999m && x.Value <= 9999.9999m) || !x.HasValue)
                .WithMessage("RuleRange_OplValue");
            // The same required-and-range pattern is repeated for each decimal backup value below.
            RuleFor(x => x.BackupTemperatureInputSensor4mA)
                .NotEmpty().WithMessage("RuleReq_BackupTemperatureInputSensor4mA")
                .Must((vm, x) => (x.HasValue && x.Value >= -9999.9999m && x.Value <= 9999.9999m) || !x.HasValue)
                .WithMessage("RuleRange_BackupTemperatureInputSensor4mA");
            RuleFor(x => x.BackupTemperatureInputSensor20mA)
                .NotEmpty().WithMessage("RuleReq_BackupTemperatureInputSensor20mA")
                .Must((vm, x) => (x.HasValue && x.Value >= -9999.9999m && x.Value <= 9999.9999m) || !x.HasValue)
                .WithMessage("RuleRange_BackupTemperatureInputSensor20mA");
            RuleFor(x => x.BackupPressureInputSensor4mA)
                .NotEmpty().WithMessage("RuleReq_BackupPressureInputSensor4mA")
                .Must((vm, x) => (x.HasValue && x.Value >= -9999.9999m && x.Value <= 9999.9999m) || !x.HasValue)
                .WithMessage("RuleRange_BackupPressureInputSensor4mA");
            RuleFor(x => x.BackupPressureInputSensor20mA)
                .NotEmpty().WithMessage("RuleReq_BackupPressureInputSensor20mA")
                .Must((vm, x) => (x.HasValue && x.Value >= -9999.9999m && x.Value <= 9999.9999m) || !x.HasValue)
                .WithMessage("RuleRange_BackupPressureInputSensor20mA");
            // Length(0, 15) allows up to 15 characters. Combined with NotEmpty, which rejects
            // null, empty and whitespace-only strings, a valid entry has 1 to 15 characters, so a
            // 16-character entry fails with the max-length key.
            RuleFor(x => x.BackupPurgeFlowInstrument)
                .NotEmpty().WithMessage("RuleReq_BackupPurgeFlowInstrument")
                .Length(0, 15).WithMessage("RuleMaxLen_BackupPurgeFlowInstrument");
            // Same two rules as the instrument field, with the same 15-character limit.
            RuleFor(x => x.BackupPurgeFlowProcess)
                .NotEmpty().WithMessage("RuleReq_BackupPurgeFlowProcess")
                .Length(0, 15).WithMessage("RuleMaxLen_BackupPurgeFlowProcess");
        }

        #endregion
    }
}
