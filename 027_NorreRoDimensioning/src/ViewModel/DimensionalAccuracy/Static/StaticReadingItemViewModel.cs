/*
 * Represents one static test point as three editable axis readings, height, width and length. Each
 * axis is checked against its own test value, tolerance and readability. The factory picks the
 * stored As Left or As Found reading and wires the row into the parent's validity tracking and
 * test value updates. ToModel packs the three axes back into a test point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;
using NorreRo.Core.ViewModels;
using ISFS.WPF.Core.Common;
using NorreRo.Core.Common;
using NorreRo.Core.Models;

namespace NorreRo.Dimensioning.ViewModel.DimensionalAccuracy.Static
{
    public sealed class StaticReadingItemViewModel : BaseDimensionTestReadingItemViewModel
    {
        public static StaticReadingItemViewModel InitializeReading(
            StaticDimensionalAccuracyViewModel parentListener, 
            Dimension testValue,
            Dimension readability,
            FormatableDimension tolerance, 
            bool isAsLeft, 
            TestPoint<LocationOption> dimensionTestPoint)
        {
            // The cast assumes the point stores a DimensionReading whose three axes are plain
            // Reading objects.
            var reading = (isAsLeft ? dimensionTestPoint.AsLeftReading : dimensionTestPoint.AsFoundReading) as DimensionReading;

            var assessmentReading = new StaticReadingItemViewModel(
                parentListener, 
                testValue, 
                Dimension.CreateDimension(tolerance.Height, 
                    tolerance.Width, 
                    tolerance.Length), 
                readability,
                isAsLeft,
                dimensionTestPoint.TestPointOrderNumber,
                dimensionTestPoint.UnitOfMeasure,
                (reading.Width as Reading),
                (reading.Length as Reading),
                (reading.Height as Reading));
         
            assessmentReading.AddIsValidListener(parentListener);
            // Whenever the parent raises TestValueUpdated, as it does on As Left runs, each axis
            // receives its new target through UpdateTestValue.
            parentListener.TestValueUpdated += assessmentReading.UpdateTestValue;

            return assessmentReading;
        }

        private StaticReadingItemViewModel(BaseValidatingViewModel parentListener, Dimension testValue, Dimension tolerance, Dimension readability, bool isAsLeft, int testPointOrder,
            string unitOfMeasure, Reading width, Reading length, Reading height)
            : base(parentListener, isAsLeft, testPointOrder, unitOfMeasure)
        {
            // Each axis gets its own slice of test value, tolerance, stored reading and
            // readability, with this row passed as its parent.
            Height = DimensionReadingViewModel.InitializeReading(this, testValue.Height, tolerance.Height, unitOfMeasure, height, readability.Height);
            Width = DimensionReadingViewModel.InitializeReading(this, testValue.Width, tolerance.Width, unitOfMeasure, width, readability.Width);
            Length = DimensionReadingViewModel.InitializeReading(this, testValue.Length, tolerance.Length, unitOfMeasure, length, readability.Length);
        }

        public override IEnumerable<Message> GetChildMessages()
        {
           // Messages are gathered in length, width, height order, and that order is the order
           // they are listed in.
           return Length.Messages.Concat(Width.Messages).Concat(Height.Messages);
        }

        public TestPoint<LocationOption> ToModel(Func<bool, int, string, Reading, Reading, Reading,
                TestPoint<LocationOption>> testPointCreator,
            Func<string, double, double, IndicationResult, Reading> readingCreator)
        {
            // Axis models are passed in width, height, length order, so changing it would swap
            // axes in the saved test point unless the creator's parameter order changes with it.
            return testPointCreator(IsAsLeft, TestPointOrder, UnitOfMeasure, Width.ToModel(readingCreator),
                Height.ToModel(readingCreator), Length.ToModel(readingCreator));
        }

        private void UpdateTestValue(Dimension testValue)
        {
            Length.UpdateTestValue(testValue.Length);
            Height.UpdateTestValue(testValue.Height);
            Width.UpdateTestValue(testValue.Width);
        }
    }

    /// <summary>
    /// Has no rules of its own beyond BaseValidator.
    /// </summary>
    public class StaticReadingItemViewModelValidator : BaseValidator<StaticReadingItemViewModel>
    {
        public StaticReadingItemViewModelValidator()
        {
        }
    }
}
