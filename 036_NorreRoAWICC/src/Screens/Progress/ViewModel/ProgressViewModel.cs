/*
 * Drives a progress screen in a staged wizard. A courier query loads per-article progress data,
 * and a factory turns it into article, lane and conveyor view models held in ArticleItems. The
 * user picks an article, then a conveyor; the lane follows from the conveyor, and each conveyor
 * change is passed to an attached conveyor observer. Three commands open static test, dynamic test
 * or article calibration sub-workflows for the current selection, and a flag keeps them disabled
 * until the next RefreshData. The page counts as valid only when the last successful query
 * reported all tests completed.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Internal;
using Castle.Core.Logging;
using MediatR;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.Progress.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Queries;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using CSharpFunctionalExtensions;
using System;
using System.Collections.ObjectModel;
using NorreRo.AWICC.Master;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;
using NorreRo.Common.Domain.Extensions;

namespace NorreRo.AWICC.Screens.Progress.ViewModel
{
    public class ProgressViewModel : HubValidableStagedWizardViewModel, IConveyorObserverable
    {
        #region Fields
        private IProgressScreenViewModelFactory _progressScreenViewModelFactory;
        private ProgressTranslations _progressTranslations;
        private ISubWorkflowService _subWorkflowService;
        private bool _isDisposed;
        /// <summary>
        /// Set when any sub-workflow opens and cleared only by RefreshData; while it is set, every
        /// CanExecute below returns false, so a second sub-workflow can't start.
        /// </summary>
        private bool isSubWorkflowOpened = false;
        /// <summary>
        /// Copied from the last successful progress query; when true, article calibration needs no
        /// selected conveyor.
        /// </summary>
        private bool UseNonAWIControlInstrument = false;
        /// <summary>
        /// Receives conveyor-number changes; AttachObserver replaces it and DetachObserver sets it
        /// to null.
        /// </summary>
        private IConveyorObserver _conveyorObserver;
        private IMasterWizardViewModel _masterWizardViewModel;
        private IWorkflowStateHook _workflowStateHook;
        #endregion

        #region Constructors

        public ProgressViewModel(ILogger logger, IRequestCourier requestCourier, IProgressScreenViewModelFactory progressScreenViewModelFactory, ProgressTranslations progressTranslations, 
                                    NorreRo.AWICC.Master.MasterTranslations masterTranslations, 
                                    ISubWorkflowService subWorkflowService,
                                    IHeaderModel headerModel,
                                    IMasterWizardViewModel masterWizardViewModel,
                                    IWorkflowStateHook workflowStateHook)
            : base(headerModel, logger, requestCourier,
                  masterTranslations,
                  progressTranslations?.Title)
        {
            _subWorkflowService = subWorkflowService ?? throw new ArgumentNullException("subWorkflowService");
            _progressScreenViewModelFactory = progressScreenViewModelFactory ?? throw new ArgumentNullException("progressScreenViewModelFactory");
            _progressTranslations = progressTranslations ?? throw new ArgumentNullException("progressTranslations");

            SelectedArticle = new ViewModelPropertyEx<ArticleProgressViewModel>(nameof(SelectedArticle), _progressTranslations);

            ChangeSelectionCommand = new RelayCommand<ConveyorProgressViewModel>(obj => ChangeSelection(obj));

            // ConfigureAwait(true) resumes on the captured context, so the header update after the
            // sub-workflow starts where the command was invoked.
            PerformDynamicTestCommand = new RelayCommand(async () => await OnPerformDynamicTest().ConfigureAwait(true), DynamicTestCanExecute);

            PerformArticleCalibrationCommand = new RelayCommand(async () => await OnPerformArticleCalibration().ConfigureAwait(true), ArticleCalibrationCanExecute);

            PerformStaticTestCommand = new RelayCommand(async () => await OnPerformStaticTest().ConfigureAwait(true), StaticTestCanExecute);

            // Passing default gives a token that never cancels; each load through this command
            // also re-enables the sub-workflow commands.
            LoadedCommand = new RelayCommand(async () => await RefreshData(default).ConfigureAwait(true));
            this._masterWizardViewModel = masterWizardViewModel ?? throw new ArgumentNullException("masterWizardViewModel");
            this._workflowStateHook = workflowStateHook ?? throw new ArgumentNullException("workflowStateHook");
        }

        #endregion Constructors

        #region Properties

        public ObservableCollection<ArticleProgressViewModel> ArticleItems { get; } = new ObservableCollection<ArticleProgressViewModel>();

        public ICommand LoadedCommand { get; }

        public ViewModelPropertyEx<ArticleProgressViewModel> SelectedArticle { get; } 

        public ViewModelProperty<ConveyorProgressViewModel> SelectedConveyor { get; } = new ViewModelProperty<ConveyorProgressViewModel>();

        public ViewModelProperty<LaneProgressViewModel> SelectedLane { get; } = new ViewModelProperty<LaneProgressViewModel>();

        public ICommand ChangeSelectionCommand { get; }

        public ICommand PerformStaticTestCommand { get; }

        public ICommand PerformArticleCalibrationCommand { get; }

        public ICommand PerformDynamicTestCommand { get; }

        public bool IsCompleted { get; set; }

        /// <summary>
        /// IsCompleted comes from AllTestsCompleted of the last successful query, so the page stays
        /// invalid until that query reports every test done.
        /// </summary>
        public override bool IsValid => base.IsValid && IsCompleted;

        #endregion Properties

        #region Functions

        private bool ArticleCalibrationCanExecute()
        {
            // Needs an article and, unless the non-AWI control instrument is in use, a conveyor
            // with package calibration enabled; e.g. with UseNonAWIControlInstrument true and no
            // conveyor selected, it can run and the parameter carries conveyor 0.
            return SelectedArticle.Value != null 
                        && (UseNonAWIControlInstrument || (SelectedConveyor.Value != null && SelectedConveyor.Value.IsPackageCalibrationEnabled))
                        && !isSubWorkflowOpened;
        }

        private bool StaticTestCanExecute()
        {
            return SelectedConveyor.Value != null && SelectedConveyor.Value.IsStaticTestsEnabled
                        && !isSubWorkflowOpened;
        }
        
        private bool DynamicTestCanExecute()
        {
            return SelectedArticle.Value != null && SelectedConveyor.Value != null && SelectedConveyor.Value.IsDynamicTestEnabled
                && !isSubWorkflowOpened;
        }

        private async Task OnPerformDynamicTest()
        {
            // The flag is set before awaiting, so all three commands report they can't execute
            // while the sub-workflow is shown.
            isSubWorkflowOpened = true;
            await _subWorkflowService.ShowDynamicTests(CreateWorkflowParameter()).ConfigureAwait(true);
            // After the sub-workflow returns, the header is rebuilt; the flag stays set until
            // RefreshData runs.
            await SetContent().ConfigureAwait(false);
        }
        
        private async Task OnPerformStaticTest()
        {
            isSubWorkflowOpened = true;
            await _subWorkflowService.ShowStaticTests(CreateWorkflowParameter()).ConfigureAwait(true);
            await SetContent().ConfigureAwait(false);
        }
        
        private async Task OnPerformArticleCalibration()
        {
            isSubWorkflowOpened = true;
            await _subWorkflowService.ShowArticleCalibration(CreateWorkflowParameter()).ConfigureAwait(true);
            await SetContent().ConfigureAwait(false);
        }
        private async Task SetContent()
        {
            using var deviceInfo = new DeviceInfoViewModel(RequestCourier);
            // The header gets a new content model holding the device information and the
            // certificate id read from the shared workflow state.
            _masterWizardViewModel.HeaderModel?.SetContent(new AwiccMainHeaderContentModel(deviceInfo, _workflowStateHook.GetState<CertificateWorkflowState>().CertificateId));
            await deviceInfo.Init(CancellationToken.None).ConfigureAwait(true);
            // The device information becomes the conveyor observer, replacing any earlier one, and
            // is then sent the current conveyor number so it matches the selection.
            AttachObserver(deviceInfo);

            if (SelectedConveyor.Value != null)
                NotifyConveyorChanged(SelectedConveyor.Value.ConveyorNumber);

            
        }

        /// <summary>
        /// Choosing a conveyor also moves the lane selection to the lane that contains it and
        /// notifies the observer.
        /// </summary>
        private void ChangeSelection(ConveyorProgressViewModel selectedConveyorProgress)
        {
            SelectedConveyor.Value = selectedConveyorProgress;

            ChangeSelectedLane(selectedConveyorProgress);

            NotifyConveyorChanged(SelectedConveyor.Value.ConveyorNumber);
        }

        private void ChangeSelectedLane(ConveyorProgressViewModel selectedConveyorProgress)
        {
            // Null clears the lane; otherwise the conveyor must belong to exactly one lane of the
            // selected article, as Single throws on zero or several matches.
            SelectedLane.Value = selectedConveyorProgress == null 
                ? null
                : SelectedArticle.Value.LaneItems
                .Single(d => d.ConveyorItems.Contains(selectedConveyorProgress));
        }
     


        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // there is no conseqences on accepting progress page
            return await Task.FromResult(true);
        }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            await base.Init(cancellationToken).ConfigureAwait(false);

            // Subscribed here and removed in Dispose; every article change then resets the
            // conveyor and lane.
            SelectedArticle.AfterValueChange += SelectedArticle_AfterValueChange;


        }
       
        public async Task RefreshData(CancellationToken cancellationToken)
        {
            // Clearing the flag here re-enables the sub-workflow commands after one has been
            // opened.
            isSubWorkflowOpened = false;

            // Tap runs its action only when the query result is a success, so on failure the
            // items, flag values and selection keep their previous state.
            await RequestCourier
                .Send(new GetProgressDataQuery(Stage), cancellationToken)
                .Tap(progressData =>
                {
                    IsCompleted = progressData.AllTestsCompleted;

                    // The selection is captured before the items are rebuilt, because the new view
                    // models are different instances and the selection is matched again by id and
                    // number.
                    var selectedArticle = SelectedArticle.Value;
                    var selectedLane = SelectedLane.Value;
                    var selectedConveyor = SelectedConveyor.Value;

                    // The old view models go back to the factory before the collection is cleared.
                    foreach (var ai in ArticleItems)
                    {
                        _progressScreenViewModelFactory.Release(ai);
                    }

                    ArticleItems.Clear();

                    UseNonAWIControlInstrument = progressData.UseNonAWIControlInstrument;

                    foreach (var item in progressData.ArticleItems)
                    {
                        ArticleItems.Add(_progressScreenViewModelFactory.CreateArticleProgressViewModel(item));
                    }

                    PreserveSelection(selectedArticle, selectedLane, selectedConveyor);
                })
                .Tap(progressData => base.Init(cancellationToken))
                .ConfigureAwait(false);


        }

        private void PreserveSelection(ArticleProgressViewModel selectedArticle, LaneProgressViewModel selectedLane, ConveyorProgressViewModel selectedConveyor)
        {

            // Restoring needs both a lane and a conveyor; the article, lane and conveyor must each
            // still appear exactly once in the new data, matched by ArticleId, LaneNumber and
            // ConveyorNumber.
            if (selectedConveyor != null && selectedLane != null)
            {
                // The article is set first because its AfterValueChange handler resets the
                // conveyor and lane; the lines after it then assign them again.
                SelectedArticle.Value = ArticleItems.Single(c => c.ArticleId == selectedArticle.ArticleId);
                SelectedLane.Value = SelectedArticle.Value.LaneItems.Single(c => c.LaneNumber == selectedLane.LaneNumber);
                // Only the restored lane is expanded; every other lane of the article is
                // collapsed.
                SelectedArticle.Value.LaneItems.ForEach(e => e.IsExpanded.Value = e == SelectedLane.Value);

                SelectedConveyor.Value = SelectedLane.Value.ConveyorItems.Single(c => c.ConveyorNumber == selectedConveyor.ConveyorNumber);
            }
            else
            {
                // No article is selected when the query returned none.
                SelectedArticle.Value = ArticleItems.FirstOrDefault();
                SelectFirstConveyor();
            }
        }

        private void SelectFirstConveyor()
        {
            if (SelectedArticle.Value != null)
            {
                // A conveyor is chosen automatically only when the article has exactly one
                // conveyor across all its lanes; e.g. two lanes with one conveyor each give a
                // count of 2, so nothing is selected.
                if (SelectedArticle.Value.LaneItems.SelectMany(d => d.ConveyorItems).Count() == 1)
                {
                    SelectedLane.Value = SelectedArticle.Value.LaneItems.First();
                    SelectedConveyor.Value = SelectedLane.Value.ConveyorItems.First();
                }
            }
        }

        private ProgressSubWorkflowParameter CreateWorkflowParameter()
        {                        
             return new ProgressSubWorkflowParameter(
                  Stage,
                  this.SelectedArticle.Value.ArticleId,
                  this.SelectedLane.Value?.LaneNumber ?? 0,
                  this.SelectedConveyor.Value?.ConveyorNumber ?? 0);
        }
       
        private void SelectedArticle_AfterValueChange(object sender, AfterValueChangeEventArgs<ArticleProgressViewModel> e)
        {
            // Passing the conveyor that was just set to null makes ChangeSelectedLane clear the
            // lane as well, before a single conveyor may be selected again.
            SelectedConveyor.Value = null;
            ChangeSelectedLane(SelectedConveyor.Value);
            SelectFirstConveyor();
        }

        #region IDisposable
        protected override void Dispose(bool disposing)
        {
            // _isDisposed makes the article release and handler removal happen once, even across
            // repeated calls; base.Dispose still runs on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    foreach (var ai in ArticleItems)
                    {
                        _progressScreenViewModelFactory.Release(ai);
                    }


                    SelectedArticle.AfterValueChange -= SelectedArticle_AfterValueChange;
                    // Dropping the observer stops further conveyor notifications.
                    DetachObserver();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
        #endregion IDisposable

        #endregion Functions
        #region ObserverPattern

        public void AttachObserver(IConveyorObserver conveyorObserver)
        {
            // A null observer throws; use DetachObserver to stop notifications instead.
            _conveyorObserver = conveyorObserver ?? throw new ArgumentNullException("conveyorObserver");
        }

        public void DetachObserver()
        {
            this._conveyorObserver = null;
        }

        private void NotifyConveyorChanged(int conveyorNumber)
        {
            // Does nothing while no observer is attached.
            _conveyorObserver?.SelectedConveyorChanged(conveyorNumber);
        }

        #endregion ObserverPattern
    }
}
