/*
 * A view model for a service recommendation section. Initialize fills two answer-option lists from
 * a preventative maintenance DTO and selects the three answers whose keys match the stored
 * recommendation. It registers those answers as validables, validates them once and then
 * subscribes to their value changes. After that, each change rebuilds a ServiceRecommendationDto
 * through CreateDto, revalidates it and registers the result on all three properties. Dispose
 * detaches the handlers and removes the validables.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Screens.PreventativeMaintenance;
using NorreRo.AWICC.Extensions;
using NorreRo.Common.Application;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.WPF.MVVM;
using System;

namespace NorreRo.OBNEFEN.Screens.PreventativeMaintenance.ViewModel.Sections
{
    public class ServiceRecommendationSectionViewModel : FocusableViewModel
    {
        #region Fields

        /// <summary>
        /// Kept so Initialize can turn each answer key into an option item with its translated
        /// text.
        /// </summary>
        private PreventativeMaintenanceTranslations _translations;
        private bool _isDisposed;
        private readonly IDataValidator<ServiceRecommendationDto> _validator;

        #endregion

        #region Props
        
        public ViewModelPropertyEx<ChangeableOptionItem<string>> AllSpareParts { get; set; }

        /// <summary>
        /// Holds the options for both RecommendedMaintenance and RecommendedPerformance. Initialize
        /// appends to it without clearing it first.
        /// </summary>
        public ObservableCollection<ChangeableOptionItem<string>> FrequenceAnswerItems { get; } = new ObservableCollection<ChangeableOptionItem<string>>();

        public ViewModelPropertyEx<ChangeableOptionItem<string>> RecommendedMaintenance { get; set; }

        public ViewModelPropertyEx<ChangeableOptionItem<string>> RecommendedPerformance { get; set; }

        public ObservableCollection<ChangeableOptionItem<string>> YesNoAnswerItems { get; } = new ObservableCollection<ChangeableOptionItem<string>>();

        #endregion

        #region Constructor

        /// <summary>
        /// Each property is built with its own name and the translations. A null translations or
        /// validator throws here, before any property is created.
        /// </summary>
        public ServiceRecommendationSectionViewModel(ILogger logger, PreventativeMaintenanceTranslations translations, IDataValidator<ServiceRecommendationDto> dataValidator) : base(logger, translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));

            AllSpareParts = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(AllSpareParts), _translations);
            RecommendedMaintenance = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(RecommendedMaintenance), _translations);
            RecommendedPerformance = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(RecommendedPerformance), _translations);
        }
                
        #endregion

        #region Methods

        #region Async

        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance, CancellationToken cancellationToken)
        {
            preventativeMaintenance = preventativeMaintenance ?? throw new ArgumentNullException(nameof(preventativeMaintenance));

            // Copies the completion flag from the DTO into the base view model's IsCompleted.
            IsCompleted = preventativeMaintenance.IsCompleted;

            foreach (var key in preventativeMaintenance.FrequencyAnswerItems)
            {
                FrequenceAnswerItems.Add(new ChangeableOptionItem<string>(key, _translations.GetChangeable(key)));
            }

            foreach (var key in preventativeMaintenance.YesNoAnswersItems)
            {
                YesNoAnswerItems.Add(new ChangeableOptionItem<string>(key, _translations.GetChangeable(key)));
            }

            // FirstOrDefault gives null when no option key equals the stored answer, for example
            // when the stored value is null. The selection then stays empty.
            AllSpareParts.Value = YesNoAnswerItems
                .FirstOrDefault(d => d.Value == preventativeMaintenance.ServiceRecommendation.AllSpareParts);

            RecommendedMaintenance.Value = FrequenceAnswerItems
                .FirstOrDefault(d => d.Value == preventativeMaintenance.ServiceRecommendation.RecommendedMaintenance);

            RecommendedPerformance.Value = FrequenceAnswerItems
                .FirstOrDefault(d => d.Value == preventativeMaintenance.ServiceRecommendation.RecommendedPerformance);

            AddValidables(AllSpareParts, RecommendedMaintenance, RecommendedPerformance);

            // Validation runs before subscribing, so the three assignments above do not start
            // extra validations through the handler.
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);

            // Subscribing last means that only edits made after initialization trigger the change
            // handler.
            SubscribeAfterChange();
        }

        private void SubscribeAfterChange()
        {
            AllSpareParts.AfterValueChange += AfterValueChange;
            RecommendedMaintenance.AfterValueChange += AfterValueChange;
            RecommendedPerformance.AfterValueChange += AfterValueChange;
        }

        private void UnsubscribeAfterChange()
        {
            AllSpareParts.AfterValueChange -= AfterValueChange;
            RecommendedMaintenance.AfterValueChange -= AfterValueChange;
            RecommendedPerformance.AfterValueChange -= AfterValueChange;
        }

        /// <summary>
        /// Event handlers must return void, so validation runs here without a caller awaiting it
        /// and without a cancellation token.
        /// </summary>
        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<ChangeableOptionItem<string>> e) =>
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);

        private async void AfterValueChange(object sender, AfterValueChangeEventArgs<string> e) =>
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(false);

        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            // CreateDto takes a snapshot of the current selections. The same validation result is
            // then registered on each of the three properties, and its IsSuccess is returned.
            var result = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);

            AllSpareParts.RegisterValidatedResult(result);
            RecommendedMaintenance.RegisterValidatedResult(result);
            RecommendedPerformance.RegisterValidatedResult(result);

            return result.IsSuccess;
        }

        #endregion

        #region Base

        /// <summary>
        /// An unselected property maps to null through the null-conditional operator. For example,
        /// with no AllSpareParts choice the DTO's AllSpareParts is null.
        /// </summary>
        public ServiceRecommendationDto CreateDto()
        {
            return new ServiceRecommendationDto
            {
                AllSpareParts = AllSpareParts.Value?.Value,
                RecommendedMaintenance = RecommendedMaintenance.Value?.Value,
                RecommendedPerformance = RecommendedPerformance.Value?.Value
            };
        }

        /// <summary>
        /// The _isDisposed flag makes unsubscribing and removing the validables happen at most
        /// once, while base.Dispose is still called on every invocation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Detaching the handlers stops later value changes from starting validation on
                    // a disposed instance.
                    UnsubscribeAfterChange();
                    
                    RemoveValidables(AllSpareParts, RecommendedMaintenance, RecommendedPerformance);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion

        #endregion
    }
}
