/*
 * Loads the screen's list of test results. Init sends a GetMIDTestResultsQuery through the request
 * courier, turns each returned dto into an item view model via the factory, and replaces
 * MIDTestItems with a new collection of them. The collection stays null until Init first succeeds.
 * On a failed query result, Map and Tap skip their steps and the existing collection is left as it
 * was.
 */
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetTestsResults;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using System.Linq;
using System.Threading;
using System;

namespace NorreRo.AWICC.Screens.MID.ViewModel
{
    public class MIDTestsViewModel : HubValidableModel, IScreenElement, IInitializable
    {
        #region Properties

        private readonly IMIDViewModelFactory _midItemFactory;
        private readonly IRequestCourier _requestCourier;
        /// <summary>
        /// Init replaces the whole collection rather than filling it in place, and the private
        /// setter keeps that swap inside this class.
        /// </summary>
        public ObservableCollection<MIDTestItemViewModel> MIDTestItems { get; private set; }

        #endregion

        #region Constructor

        public MIDTestsViewModel(Castle.Core.Logging.ILogger logger, MIDTranslations translation, IMIDViewModelFactory mIDViewModelFactory, IRequestCourier requestCourier)
            : base(logger, translation)
        {
            _midItemFactory = mIDViewModelFactory ?? throw new System.ArgumentOutOfRangeException(nameof(mIDViewModelFactory));
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Completes at once with true; the loaded items are never written back.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Select is lazy, so the factory calls run when the ObservableCollection constructor
        /// enumerates the sequence inside Tap. Each item view model is therefore created exactly
        /// once.
        /// </summary>
        internal async Task Init(CancellationToken cancellationToken)
        {
            await _requestCourier.Send(new GetMIDTestResultsQuery(), cancellationToken).
                Map(testResults => testResults
                .Select(dto => _midItemFactory.CreateMIDTestItem(dto)))
                .Tap(vm => MIDTestItems = new ObservableCollection<MIDTestItemViewModel>(vm))
                .ConfigureAwait(false);
        }

        #endregion
    }
}
