/*
 * Holds a three-part dimension (height, length, width) with a display format for each and optional
 * minimum and maximum bounds. Every change to a value goes through an overridden setter that
 * raises TestDimensionValueUpdated with the dimension type and its new value. The factory
 * overloads all funnel into one private constructor and differ only in where the values come from
 * and whether bounds are given. Clear and Update set all three values and so raise three events
 * each, while RaiseAllDimensionsChanged re-announces the current values without changing them.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models.Test;
using System.Windows.Threading;

namespace NorreRo.Dimensioning.ViewModel
{
    public class ExtendedDimensionViewModel : DimensionViewModel
    {
        /// <summary>
        /// Subscribers receive null when a value has been cleared.
        /// </summary>
        public delegate void DimensionValueUpdatedHandler(DimensionType dimensionType, double? dimensionValue);


        /// <summary>
        /// The assignments below go through the overriding setters, but no handler can be
        /// subscribed yet, so no event fires; a subscriber that needs the starting values can call
        /// RaiseAllDimensionsChanged.
        /// </summary>
        private ExtendedDimensionViewModel(BaseValidatingViewModel parentListener, double height, string heightFormatString, double length, string lengthFormatString,
            double width, string widthFormatString, PRIRONOR.Certificates.Common.Models.Dimension minDimension, PRIRONOR.Certificates.Common.Models.Dimension maxDimension) : base(parentListener, true)
        {
            Height = height;
            Width = width;
            Length = length;
            HeightFormatString = heightFormatString;
            LengthFormatString = lengthFormatString;
            WidthFormatString = widthFormatString;
            MaxDimension = maxDimension;
            MinDimension = minDimension;
        }


        /// <summary>
        /// The base setter runs first, so a handler reading Height already sees the new value.
        /// </summary>
        public override double? Height
        {
            get => base.Height;
            set
            {
                base.Height = value;
                OnTestDimensionValueUpdated(DimensionType.Height, value);
            }
        }

        public string HeightFormatString { get; set; }

        public override double? Length
        {
            get => base.Length;
            set
            {
                base.Length = value;
                OnTestDimensionValueUpdated(DimensionType.Length, value);
            }
        }

        public string LengthFormatString { get; set; }
        /// <summary>
        /// Null bounds turn off the range rules in ExtendedDimensionViewModelValidator.
        /// </summary>
        public PRIRONOR.Certificates.Common.Models.Dimension MaxDimension { get; }
        public PRIRONOR.Certificates.Common.Models.Dimension MinDimension { get; }

        public override double? Width
        {
            get => base.Width;
            set
            {
                base.Width = value;
                OnTestDimensionValueUpdated(DimensionType.Width, value);
            }
        }

        public string WidthFormatString { get; set; }

        /// <summary>
        /// Takes each value and its format from the same dimension part; no bounds are set, so
        /// range checks are skipped.
        /// </summary>
        public static ExtendedDimensionViewModel CreateDimensionViewModel(BaseValidatingViewModel parentListener, FormatableDimension dimension)
        {
            return new ExtendedDimensionViewModel(parentListener, dimension.Height, dimension.Height.Format, dimension.Length, dimension.Length.Format,
               dimension.Width, dimension.Width.Format, null, null);
        }

        public static ExtendedDimensionViewModel CreateDimensionViewModel(BaseValidatingViewModel parentListener, FormatableDimension dimension,
            PRIRONOR.Certificates.Common.Models.Dimension minDimension, PRIRONOR.Certificates.Common.Models.Dimension maxDimension)
        {
            return new ExtendedDimensionViewModel(parentListener, dimension.Height, dimension.Height.Format, dimension.Length, dimension.Length.Format,
               dimension.Width, dimension.Width.Format, minDimension, maxDimension);
        }

        public static ExtendedDimensionViewModel CreateDimensionViewModel(BaseValidatingViewModel parentListener, double height, string heightFormatString, double length,
            string lengthFormatString, double width, string widthFormatString)
        {
            return new ExtendedDimensionViewModel(parentListener, height, heightFormatString, length, lengthFormatString,
               width, widthFormatString, null, null);
        }

        public static ExtendedDimensionViewModel CreateDimensionViewModel(BaseValidatingViewModel parentListener, double height, string heightFormatString, double length,
            string lengthFormatString, double width, string widthFormatString, PRIRONOR.Certificates.Common.Models.Dimension minDimension, PRIRONOR.Certificates.Common.Models.Dimension maxDimension)
        {
            return new ExtendedDimensionViewModel(parentListener, height, heightFormatString, length, lengthFormatString,
               width, widthFormatString, minDimension, maxDimension);
        }

        /// <summary>
        /// Raises three events with null, in the order height, width, length.
        /// </summary>
        public void Clear()
        {
            Height = null;
            Width = null;
            Length = null;
        }

        public event DimensionValueUpdatedHandler TestDimensionValueUpdated;

        /// <summary>
        /// The source dimension must not be null, since its members are read directly.
        /// </summary>
        public void Update(PRIRONOR.Certificates.Common.Models.Dimension dimension)
        {
            Height = dimension.Height;
            Width = dimension.Width;
            Length = dimension.Length;
        }

        /// <summary>
        /// Reports in the order height, length, width, which differs from the setter order used by
        /// Clear and Update.
        /// </summary>
        public void RaiseAllDimensionsChanged()
        {
            OnTestDimensionValueUpdated(DimensionType.Height, Height);
            OnTestDimensionValueUpdated(DimensionType.Length, Length);
            OnTestDimensionValueUpdated(DimensionType.Width, Width);
        }

        /// <summary>
        /// The null-conditional call makes raising safe to call with no subscribers.
        /// </summary>
        protected virtual void OnTestDimensionValueUpdated(DimensionType dimensiontype, double? dimensionvalue)
        {
            TestDimensionValueUpdated?.Invoke(dimensiontype, dimensionvalue);
        }
    }
}
