/*
 * Backs the software section of a preventative maintenance form: five choice answers and a
 * free-text comment, each held in a mandatory, translated view-model property. Initialize builds
 * the shared option list from the maintenance DTO, selects the stored answer for each field,
 * registers the properties as validables, runs one validation and only then subscribes to change
 * events. From then on every edit triggers ValidateDataAsync, which turns the current values into
 * a SoftwareDto through CreateDto, passes it to the injected validator and hands the one result to
 * all six properties. Dispose removes the subscriptions and validable registrations.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.Common.Application;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections
{
    public class SoftwareSectionViewModel : FocusableViewModel
    {
        /// <summary>
        /// Used to create the property labels and to look up the caption of each answer option.
        /// </summary>
        private PreventativeMaintenanceTranslations _translations;
        /// <summary>
        /// Keeps the unsubscribe and removal work in Dispose to a single run.
        /// </summary>
        private bool _isDisposed = false;

        private readonly IDataValidator<SoftwareDto> _validator;

        /// <summary>
        /// All five choice properties select items from this list, so a selected value is one of
        /// these instances; Initialize appends to it.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> AnswerItems { get; } = new ObservableCollection<ChangeableOptionItem<string>>();
        public ViewModelPropertyEx<ChangeableOptionItem<string>> SoftwareVersion { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Backup { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> XRBackup { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> BackupAdditionalFlashcard { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> BackupMTDatabase { get; set; }
        public ViewModelPropertyEx<string> Comments { get; }

        public SoftwareSectionViewModel(ILogger logger, PreventativeMaintenanceTranslations translations, IDataValidator<SoftwareDto> dataValidator) : base(logger, translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));

            // Every property, Comments included, is created with the Mandatory option and keyed by
            // its own name.
            SoftwareVersion = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(SoftwareVersion), _translations, ViewModelPropertyOptions.Mandatory);
            Backup = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Backup), _translations, ViewModelPropertyOptions.Mandatory);
            XRBackup = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(XRBackup), _translations, ViewModelPropertyOptions.Mandatory);
            BackupAdditionalFlashcard = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(BackupAdditionalFlashcard), _translations, ViewModelPropertyOptions.Mandatory);
            BackupMTDatabase = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(BackupMTDatabase), _translations, ViewModelPropertyOptions.Mandatory);
            Comments = new ViewModelPropertyEx<string>(nameof(Comments), _translations, ViewModelPropertyOptions.Mandatory);
        }

        #region Initialize
        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance, CancellationToken cancellationToken)
        {
            // Fails before any state is touched, so a null DTO leaves the section empty.
            preventativeMaintenance = preventativeMaintenance ?? throw new ArgumentNullException(nameof(preventativeMaintenance));
            this.IsCompleted = preventativeMaintenance.IsCompleted;
            foreach (var answer in preventativeMaintenance.YesNoAnswersItems)
            {
                // The option keeps the raw answer string as its value and shows the translated
                // text.
                this.AnswerItems.Add(new ChangeableOptionItem<string>(answer, _translations.GetChangeable(answer)));
            }
            // Matching is plain string equality on the stored answer; a null or unknown answer
            // finds no option and leaves the property null, which CreateDto later turns back into
            // null.
            this.SoftwareVersion.Value = this.AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.Software.SoftwareVersion);
            this.Backup.Value = this.AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.Software.Backup);
            this.XRBackup.Value = this.AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.Software.XRBackup);
            this.BackupAdditionalFlashcard.Value = this.AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.Software.BackupAdditionalFlashcard);
            this.BackupMTDatabase.Value = this.AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.Software.BackupMTDatabase);
            this.Comments.Value = preventativeMaintenance.Software.Comments;
            // The properties are registered before the first validation so the base class tracks
            // them.
            this.AddValidables(new IValidable[] { this.SoftwareVersion, this.Backup, this.XRBackup, this.BackupAdditionalFlashcard, this.BackupMTDatabase, this.Comments });
            // The result is not returned here; it only sets each property's validation state.
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);
            // Subscribing last means the value assignments above do not each start a validation.
            this.SubscribeAfterChange();
        }

        #endregion

        #region Event handling

        private void SubscribeAfterChange()
        {
            this.SoftwareVersion.AfterValueChange += AfterValueChange;
            this.Backup.AfterValueChange += AfterValueChange;
            this.XRBackup.AfterValueChange += AfterValueChange;
            this.BackupAdditionalFlashcard.AfterValueChange += AfterValueChange;
            this.BackupMTDatabase.AfterValueChange += AfterValueChange;
            this.Comments.AfterValueChange += AfterValueChange;
        }

        private void UnsubscribeAfterChange()
        {
            this.SoftwareVersion.AfterValueChange -= AfterValueChange;
            this.Backup.AfterValueChange -= AfterValueChange;
            this.XRBackup.AfterValueChange -= AfterValueChange;
            this.BackupAdditionalFlashcard.AfterValueChange -= AfterValueChange;
            this.BackupMTDatabase.AfterValueChange -= AfterValueChange;
            this.Comments.AfterValueChange -= AfterValueChange;
        }
        /// <summary>
        /// A separate handler is needed for the choice properties because their event args differ
        /// in type from the comment's; it revalidates with no cancellation, and since it is async
        /// void nothing awaits it.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync(default(CancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Same revalidation for the Comments property, whose event carries a string.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<string> e)
        {
            await ValidateDataAsync(default(CancellationToken)).ConfigureAwait(false);
        }

        #endregion Event handling

        #region Validable

        /// <summary>
        /// Validates the whole section at once rather than field by field, so a change to one
        /// answer refreshes the state of all six properties.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            Result<Unit, IValidationState> validationResult = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);

            this.SoftwareVersion.RegisterValidatedResult(validationResult);
            this.Backup.RegisterValidatedResult(validationResult);
            this.XRBackup.RegisterValidatedResult(validationResult);
            this.BackupAdditionalFlashcard.RegisterValidatedResult(validationResult);
            this.BackupMTDatabase.RegisterValidatedResult(validationResult);
            this.Comments.RegisterValidatedResult(validationResult);

            // True only when the validator reports success for the full DTO.
            return validationResult.IsSuccess;
        }

        #endregion

        #region CreateDto
        /// <summary>
        /// Also used by ValidateDataAsync, so what is validated is exactly what this method
        /// returns.
        /// </summary>
        public SoftwareDto CreateDto()
        {
            // Each selected option is mapped back to its raw answer string; an unselected field
            // gives null, and Comments is read through the property's string conversion.
            return new SoftwareDto() {
                SoftwareVersion = this.SoftwareVersion.Value?.Value,
                Backup = this.Backup.Value?.Value,
                XRBackup = this.XRBackup.Value?.Value,
                BackupAdditionalFlashcard = this.BackupAdditionalFlashcard.Value?.Value,
                BackupMTDatabase = this.BackupMTDatabase.Value?.Value,
                Comments = (string)this.Comments
            };
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Cleanup of events and validables runs only on an explicit dispose and only the first
        /// time, while base.Dispose is still called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    this.UnsubscribeAfterChange();
                    this.RemoveValidables(new IValidable[] { this.SoftwareVersion, this.Backup, this.XRBackup, this.BackupAdditionalFlashcard, this.BackupMTDatabase, this.Comments });
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
