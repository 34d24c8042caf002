/*
 * Extension helpers that build a test's identity from its view model and check whether a
 * state-change event belongs to that view model.
 */
using System;
using NorreRo.Common.Domain.Titrators.TestProgress.Events;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.TCC.Screens.ProgressScreen.ViewModels;

namespace NorreRo.TCC.Screens.ProgressScreen.Extensions
{
    public static class TestProgressExtensions
    {
        public static DeviceTestId GetTestId(this ITestViewModel testViewModel)
        {
            if (testViewModel == null)
            {
                throw new ArgumentNullException(nameof(testViewModel));
            }

            // The id combines component, stage and run options, so two tests on the same component
            // and stage but with different run options get different ids.
            return new DeviceTestId(testViewModel.ComponentId, testViewModel.Stage, testViewModel.RunOptions);
        }

        public static bool Match(this TestStateChangedEvent @event, ITestViewModel testViewModel)
        {
            if (@event == null)
            {
                throw new ArgumentNullException(nameof(@event));
            }

            if (testViewModel == null)
            {
                throw new ArgumentNullException(nameof(testViewModel));
            }

            // A new id is built on every call and compared with the event's id using
            // DeviceTestId's == operator.
            return @event.TestId == testViewModel.GetTestId();
        }
    }
}
