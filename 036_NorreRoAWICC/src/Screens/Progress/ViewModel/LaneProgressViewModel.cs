/*
 * Presents one lane of an article: its numbered header, whether static testing is required and
 * complete, whether dynamic testing is complete, and one conveyor view model per conveyor DTO
 * obtained from the factory. ArticleProgressViewModel creates lanes through the factory and
 * expands the first one. Dispose hands each conveyor back to the factory.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.Progress.ViewModel
{
    public class LaneProgressViewModel : HubValidableModel
    {
        private bool _isDisposed;

        private IProgressScreenViewModelFactory _progressScreenViewModelFactory;
        private ProgressTranslations _progressTranslations;

        public int LaneNumber { get; }
        public IChangeableString Header { get; }
        /// <summary>
        /// Expansion state of the lane in the view; ArticleProgressViewModel sets it to true for
        /// its first lane.
        /// </summary>
        public ViewModelProperty<bool> IsExpanded { get; } = new ViewModelProperty<bool>(options: ViewModelPropertyOptions.Republish);
        public ViewModelProperty<bool> StaticTestingRequired { get; } = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.Republish);
        public ViewModelProperty<bool> StaticTestingCompleted { get; } = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.Republish);
        public ViewModelProperty<bool> DynamicTestingCompleted { get; } = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.Republish);
        public ObservableCollection<ConveyorProgressViewModel> ConveyorItems { get; } = new ObservableCollection<ConveyorProgressViewModel>();

        public LaneProgressViewModel(ILogger logger, LaneProgressDto laneProgressDto, IProgressScreenViewModelFactory progressScreenViewModelFactory,ProgressTranslations progressTranslations)
            : base(logger, progressTranslations)
        {
            if (laneProgressDto == null) throw new ArgumentNullException("laneProgressDto");
            _progressScreenViewModelFactory = progressScreenViewModelFactory ?? throw new ArgumentNullException("progressScreenViewModelFactory");
            _progressTranslations = progressTranslations ?? throw new ArgumentNullException("progressTranslations");

            LaneNumber = laneProgressDto.LaneNumber;

            // A null StaticTestingCompleted in the DTO means static testing does not apply to this
            // lane. Null gives required false and completed false; false gives required true and
            // completed false; true gives both true.
            StaticTestingRequired.SetValue(laneProgressDto.StaticTestingCompleted.HasValue);
            if (laneProgressDto.StaticTestingCompleted.HasValue)
            {
                StaticTestingCompleted.SetValue(laneProgressDto.StaticTestingCompleted.GetValueOrDefault());
            }

            DynamicTestingCompleted.SetValue(laneProgressDto.DynamicTestingCompleted);

            // ConveyorItems keeps the DTO's conveyor order.
            foreach (var conveyorDto in laneProgressDto.ConveyorItems)
            {
                ConveyorItems.Add(_progressScreenViewModelFactory.CreateConveyorProgressViewModel(conveyorDto));
            }

            // With the default "Lane {0}" text, lane 2 yields "Lane 2".
            Header = ChangeableString.Create(_progressTranslations, x => String.Format(CultureInfo.CurrentCulture, x.Lane, LaneNumber));
        }

        /// <summary>
        /// Follows the same pattern as the article view model: conveyors are released to the
        /// factory at most once and only when disposing is true, while base.Dispose runs on every
        /// call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    foreach (var cvm in ConveyorItems)
                    {
                        _progressScreenViewModelFactory.Release(cvm);
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
