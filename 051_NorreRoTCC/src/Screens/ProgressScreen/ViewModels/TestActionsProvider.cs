/*
 * Backs the perform-as-left skip action on the progress screen. Availability arrives as
 * PeformAsLeftAvaibilityChangedEvent messages and is kept per component in a dictionary, and the
 * command's can-execute check reads that dictionary. When the command runs, it asks the user a
 * yes/no question and then sends a FinalizeTestsAsFoundForDeviceCommand through the courier, with
 * any failure passed to RegisterNotifiedResult. Initialize has to run before any availability is
 * known, and Dispose removes the subscription it creates.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.Events;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.TCC.Screens.ProgressScreen.Models;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.TestProgress.Commands;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.TCC.Screens.ProgressScreen.ViewModels
{
    public class TestActionsProvider : HubValidableModel
    {
        private readonly IRequestCourier _courier;
        private readonly IAnyEventSubscriptionManager _subManager;
        private readonly IDialogService _dialogService;
        private readonly ProgressScreenTranslations _translations;
        /// <summary>
        /// Holds the latest availability reported for each component id. A component that has had
        /// no event yet counts as unavailable.
        /// </summary>
        private readonly Dictionary<ComponentId, bool> _peformAsLeftActionAvaibilityCache =
            new Dictionary<ComponentId, bool>();
        private ICommand _skipAsLeftCommand;
        private bool _isDisposed;

        public TestActionsProvider(
            IRequestCourier courier,
            ILogger logger,
            IAnyEventSubscriptionManager subManager,
            IDialogService dialogService,
            ProgressScreenTranslations translations) : base(logger, translations)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _dialogService = dialogService;
            _subManager = subManager ?? throw new ArgumentNullException(nameof(subManager));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        /// <summary>
        /// The command is built on first read and the same instance is returned afterwards. It
        /// takes a TestActionsData, such as the one produced by TestToGroupModelConverter.
        /// </summary>
        public ICommand SkipAsLeftCommand =>
            _skipAsLeftCommand ?? (_skipAsLeftCommand = new RelayAsyncCommand<TestActionsData>(AskForPeformAsLeft, CanAskForPerformAsLeft));

        /// <summary>
        /// The subscription is registered under this instance, which lets Dispose remove it with
        /// UnsubscribeAllSubscriptions.
        /// </summary>
        public override Task Initialize(CancellationToken cancellationToken)
        {
            _subManager.Subscribe<PeformAsLeftAvaibilityChangedEvent>(this, OnTestStateChanged);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns false for ids that are not in the cache. For example, after events (C1, true)
        /// and then (C1, false), the result for C1 is false.
        /// </summary>
        private bool CanAskForPerformAsLeft(TestActionsData data)
        {
            return _peformAsLeftActionAvaibilityCache.ContainsKey(data.ComponentId) && 
                   _peformAsLeftActionAvaibilityCache[data.ComponentId];
        }

        protected async Task AskForPeformAsLeft(TestActionsData param)
        {
            if (param == null)
            {
                throw new ArgumentNullException(nameof(param));
            }

            // The dialog returns the bool attached to the chosen option: true for Yes and false
            // for No.
            var result = _dialogService.ShowDialog(
                ChangeableString.Create(string.Empty),
                ChangeableString.Create(_translations, t => t.QuestionPerformAsLeftTests),
                new DialogOptionInfo<bool>(true, ChangeableString.Create(_translations, t => t.Yes), ChangeableString.Create(string.Empty)),
                new DialogOptionInfo<bool>(false, ChangeableString.Create(_translations, t => t.No), ChangeableString.Create(string.Empty)));

            // The command gets the negated answer, so Yes sends false and No sends true.
            // ConfigureAwait(true) resumes on the captured context before the error is handled.
            var response = await _courier.Send(
                    new FinalizeTestsAsFoundForDeviceCommand(param.ComponentId,
                                                             !result))
                .ConfigureAwait(true);

            // TapError calls RegisterNotifiedResult only when the response is a failure. A success
            // needs no further handling here.
            response.TapError(RegisterNotifiedResult);
        }

        protected Task OnTestStateChanged(PeformAsLeftAvaibilityChangedEvent @event, CancellationToken cancellationToken)
        {
            if (@event == null)
            {
                throw new ArgumentNullException(nameof(@event));
            }

            // The indexer overwrites any earlier value, so the most recent event for a component
            // wins.
            _peformAsLeftActionAvaibilityCache[@event.ComponentId] = @event.IsAvailable;

            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls unsubscribe only once. The subscription is
            // removed whether or not disposing is true, and the base Dispose runs on every call.
            if (!_isDisposed)
            {
                _subManager.UnsubscribeAllSubscriptions(this);
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
