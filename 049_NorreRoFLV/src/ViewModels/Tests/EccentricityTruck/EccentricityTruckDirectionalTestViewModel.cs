/*
 * Keeps one directional zero-setting view model for each rail direction of the selected scale type
 * and links the eccentricity readings to them. The constructor seeds direction 1 through the base
 * factory. Each readings reset grows or shrinks the list to the provider's direction count,
 * attaching event handling to added entries and detaching it from removed ones. Readings are split
 * into equal consecutive blocks, one per direction, so a reading's position selects the direction
 * whose zero error applies. Any failed direction fails the test, and saving writes every direction
 * into an EccentricityDirectionalAOZTest.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels.Tests.EccentricityTruck
{
    public sealed class EccentricityTruckDirectionalTestViewModel : EccentricityTruckTestViewModel
    {
        public ObservableCollection<EccentricityTruckDirectionalAccuracyOfZeroViewModel> DirectionalAccuracyOfZeros { get; } = new ObservableCollection<EccentricityTruckDirectionalAccuracyOfZeroViewModel>();

        /// <summary>
        /// The factory given to the base always builds direction 1 with the translated title; the
        /// as-cast below would add null if AccuracyOfZero held another type.
        /// </summary>
        public EccentricityTruckDirectionalTestViewModel(FLVBaseTestRunViewModel baseViewModel, int position, TruckTestType testType)
            : base(baseViewModel, position, testType, (parent, title) => new EccentricityTruckDirectionalAccuracyOfZeroViewModel(parent, 1, string.Format(parent.Translations["AccuracyOfZeroSettingDirection"], 1)))
        {
            Calculations = new EccentricityTruckDirectionalViewModelCalculations(this);
            DirectionalAccuracyOfZeros.Add(AccuracyOfZero as EccentricityTruckDirectionalAccuracyOfZeroViewModel);
        }

        protected override void ResetReadings()
        {
            // The direction list is brought in line with the scale type before the base reset
            // runs, so the base works with the updated count.
            UpdateDirectionalAccuracyOfZeros();
            base.ResetReadings();
        }

        protected override void UpdateAccuracyOfZeroMethod(FlvTestMethod? method)
        {
            foreach (EccentricityTruckDirectionalAccuracyOfZeroViewModel item in DirectionalAccuracyOfZeros)
            {
                item.Method = method;
            }
        }

        internal List<EccentricityReadingItem> GetDirectionalAozReadings(int direction)
        {
            // Example: 12 platter points and 3 directions give blocks of 4, so direction 2 skips 4
            // readings and takes readings 5 to 8.
            var range = SingleDirectionReadingsCount;
            return Readings.Skip((direction - 1) * range).Take(range).ToList();
        }

        /// <summary>
        /// Integer division, and a null PlatterPoints counts as 0, which makes every block empty.
        /// </summary>
        private int SingleDirectionReadingsCount => PlatterPoints.GetValueOrDefault() / DirectionalAccuracyOfZeros.Count;

        private void UpdateDirectionalAccuracyOfZeros()
        {
            // Without a scale type there is no direction count, so the list keeps its current
            // entries.
            if (SelectedScaleType is null)
            {
                return;
            }

            var maxDirection = EccentricityDefaultRailDirectionProvider.AvailableDirectionsForType(SelectedScaleType?.Value);
            if (DirectionalAccuracyOfZeros.Count < maxDirection)
            {
                // Numbering continues after the last entry: a count of 1 and a maximum of 3 adds
                // directions 2 and 3, each taking the test's current method.
                for (int direction = DirectionalAccuracyOfZeros.Count + 1; direction <= maxDirection; direction++)
                {
                    var directionViewModel = new EccentricityTruckDirectionalAccuracyOfZeroViewModel(this, direction, string.Format(Translations["AccuracyOfZeroSettingDirection"], direction))
                    {
                        Method = Method?.Value
                    };
                    DirectionalAccuracyOfZeros.Add(directionViewModel);
                    AddAccuracyOfZeroEventsHandling(directionViewModel);
                }
            }
            else if (DirectionalAccuracyOfZeros.Count > maxDirection)
            {
                // Removes from the end by index, which is the direction minus one: a count of 4
                // and a maximum of 2 removes indexes 3 then 2, that is directions 4 and 3.
                for (int direction = DirectionalAccuracyOfZeros.Count - 1; direction >= maxDirection; direction--)
                {
                    RemoveAccuracyOfZeroEventsHandling(DirectionalAccuracyOfZeros[direction]);
                    DirectionalAccuracyOfZeros.RemoveAt(direction);
                }
            }

            // Refreshes the default collection view so bound lists show the added or removed
            // directions.
            System.Windows.Data.CollectionViewSource.GetDefaultView(DirectionalAccuracyOfZeros).Refresh();
        }

        internal bool AnyDirectionalAozFailed => DirectionalAccuracyOfZeros.Any(x => x.ResultAoz == IndicationResult.Fail);

        public override bool IsTestFailed => AnyDirectionalAozFailed || base.IsTestFailed;

        /// <summary>
        /// Accuracy-of-zero failures are added when at least one direction failed.
        /// </summary>
        protected override bool ShouldAddAccuracyOfZeroFailures() => AnyDirectionalAozFailed;

        protected override void InitializeNewCurrentTest()
        {
            CurrentTest = new EccentricityDirectionalAOZTest();
        }

        protected override void SaveAccuracyOfZeroProperties()
        {
            if (CurrentTest is EccentricityDirectionalAOZTest directionalTest)
            {
                // Each direction contributes a new model in list order before the base saves its
                // own properties.
                directionalTest.AccuracyOfZeros = DirectionalAccuracyOfZeros.Select(x => x.GetAccuracyOfZeroModel()).ToList();
            }

            base.SaveAccuracyOfZeroProperties();
        }

        internal double? GetReadingAozError(int position)
        {
            int readingsInDirectionCount = SingleDirectionReadingsCount;
            if (readingsInDirectionCount == 0)
            {
                return null;
            }

            // Position is 1-based: with 4 readings per direction, positions 1 to 4 give index 0
            // and position 5 gives index 1.
            int direction = (position - 1) / readingsInDirectionCount;
            return DirectionalAccuracyOfZeros[direction].ErrorAoz;
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Detaches handlers from every direction still in the list before the base
                // disposes.
                foreach (var directionalViewModel in DirectionalAccuracyOfZeros)
                {
                    RemoveAccuracyOfZeroEventsHandling(directionalViewModel);
                }
            }
            base.Dispose(isDisposing);
        }

        public class EccentricityTruckDirectionalTestViewModelValidator : FLVTestValidator<EccentricityTruckDirectionalTestViewModel>
        {
            public EccentricityTruckDirectionalTestViewModelValidator()
            {
                Include(new EccentricityTruckTestViewModel.EccentricityTruckTestViewModelValidator());
            }
        }
    }
}
