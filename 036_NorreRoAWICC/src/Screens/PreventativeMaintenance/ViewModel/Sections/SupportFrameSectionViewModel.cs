/*
 * Drives the support-frame section of a preventative maintenance form, which holds three answer
 * dropdowns (frame clean, fixed feet, casters) plus free-text comments. Initialize loads the
 * answer options and the stored selections from the maintenance record, registers all four fields
 * as validables and hooks their change events, then validates once. Every later edit rebuilds a
 * SupportFrameDto via CreateDto, runs it through the injected validator and gives that result to
 * each field, so a field's error state always reflects the whole section. Dispose reverses the
 * registrations.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.Common.Application;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections
{
    public class SupportFrameSectionViewModel : FocusableViewModel
    {
        private PreventativeMaintenanceTranslations _translations;
        private bool _isDisposed;

        private readonly IDataValidator<SupportFrameDto> _validator;
        public ViewModelPropertyEx<ChangeableOptionItem<string>> SupportFrameClean { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> FixedFeet { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> Casters { get; set; }
        public ViewModelPropertyEx<string> Comments { get; }
        public ObservableCollection<ChangeableOptionItem<string>> AnswerItems { get; } = new ObservableCollection<ChangeableOptionItem<string>>();

        public SupportFrameSectionViewModel(ILogger logger, PreventativeMaintenanceTranslations translations, IDataValidator<SupportFrameDto> dataValidator) : base(logger, translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            SupportFrameClean = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(SupportFrameClean), _translations);
            FixedFeet = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(FixedFeet), _translations);
            Casters = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(Casters), _translations);
            Comments = new ViewModelPropertyEx<string>(nameof(Comments), _translations);
        }

        /// <summary>
        /// Expected once per instance. It adds to AnswerItems without clearing it, so a second call
        /// would append the options again.
        /// </summary>
        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance, CancellationToken cancellationToken)
        {
            if (preventativeMaintenance == null) throw new ArgumentNullException(nameof(preventativeMaintenance));

            IsCompleted = preventativeMaintenance.IsCompleted;

            // Raw answer strings are wrapped with their translations. All three dropdowns share
            // this list, and CreateDto later reads back the raw Value.
            foreach (var answer in preventativeMaintenance.AnswersItems)
            {
                AnswerItems.Add(new ChangeableOptionItem<string>(answer, _translations.GetChangeable(answer)));
            }
            // Each field is matched on the raw answer value. For example, answers "OK" and "Not
            // OK" with a stored Casters of "OK" select the "OK" option, while a stored value
            // missing from the list, such as an empty record, gives a null selection.
            SupportFrameClean.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.SupportFrame.SupportFrameClean);
            FixedFeet.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.SupportFrame.FixedFeet);
            Casters.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.SupportFrame.Casters);
            Comments.Value = preventativeMaintenance.SupportFrame.Comments;
            
            AddValidables(SupportFrameClean, FixedFeet, Casters, Comments);
            // Handlers are attached before the first validation, unlike the sorting-device
            // section. The initial values were already assigned above, so they still raise no
            // handler, but an edit made while that validation runs triggers another one.
            SubscribeAfterChange();
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);
        }

        private void SubscribeAfterChange()
        {
            SupportFrameClean.AfterValueChange += AfterValueChange;
            FixedFeet.AfterValueChange += AfterValueChange;
            Casters.AfterValueChange += AfterValueChange;
            Comments.AfterValueChange += AfterValueChange;
        }

        private void UnsubscribeAfterChange()
        {
            SupportFrameClean.AfterValueChange -= AfterValueChange;
            FixedFeet.AfterValueChange -= AfterValueChange;
            Casters.AfterValueChange -= AfterValueChange;
            Comments.AfterValueChange -= AfterValueChange;
        }

        /// <summary>
        /// The option-item overload serves the three dropdowns and the string overload serves
        /// Comments. Each starts a fire-and-forget revalidation of the whole section, with no
        /// ordering between overlapping runs.
        /// </summary>
        private async void AfterValueChange(object sender, PRIRONOR.WPF.MVVM.AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync().ConfigureAwait(false);
        }
        
        private async void AfterValueChange(object sender, PRIRONOR.WPF.MVVM.AfterValueChangeEventArgs<string> e)
        {
            await ValidateDataAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// The full DTO is validated on every change, and one shared result is handed to each of
        /// the four fields. Only the overall success flag is returned.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            var result = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);
            SupportFrameClean.RegisterValidatedResult(result);
            FixedFeet.RegisterValidatedResult(result);
            Casters.RegisterValidatedResult(result);
            Comments.RegisterValidatedResult(result);
            return result.IsSuccess;
        }

        /// <summary>
        /// A dropdown with no selection contributes null through the null-conditional access rather
        /// than throwing. That lets the validator report the missing answer.
        /// </summary>
        public SupportFrameDto CreateDto()
        {
            return new SupportFrameDto
            {
                SupportFrameClean = SupportFrameClean.Value?.Value,
                FixedFeet = FixedFeet.Value?.Value,
                Casters = Casters.Value?.Value,
                Comments = Comments
            };
        }

        /// <summary>
        /// Cleanup runs only on the first disposing call. The flag is set and the base method is
        /// called regardless, so later calls skip only the unsubscribe and validable removal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    UnsubscribeAfterChange();
                    RemoveValidables(SupportFrameClean, FixedFeet, Casters, Comments);
                }
            }
            _isDisposed = true;
            base.Dispose(disposing);
        }
    }
}
