/*
 * Abstract base for one test reading that carries height, length and width dimension readings plus
 * a fixed unit of measure. Each dimension setter stores the value and raises PropertyChanged so
 * bound views refresh.
 */
using ISFS.WPF.Core;
using NorreRo.Core.ViewModels;

namespace NorreRo.Dimensioning.ViewModel
{
    public abstract class BaseDimensionTestReadingItemViewModel : BaseTestReadingItemViewModel
    {
        /// <summary>
        /// Focus, parent-forwarding and the as-left flag are set up by the base constructor; only
        /// the unit is kept here.
        /// </summary>
        protected BaseDimensionTestReadingItemViewModel(BaseValidatingViewModel parentListener, bool isAsLeft, int testPointOrder, string unitOfMeasure) : base(parentListener, isAsLeft, testPointOrder)
        {
            UnitOfMeasure = unitOfMeasure;
        }

        private DimensionReadingViewModel height;

        public DimensionReadingViewModel Height
        {
            get { return height; }
            set
            {
                // No equality check, so assigning the same reading still raises a change
                // notification.
                height = value;
                RaisePropertyChanged("Height");
            }
        }

        private DimensionReadingViewModel length;

        public DimensionReadingViewModel Length
        {
            get { return length; }
            set
            {
                length = value;
                RaisePropertyChanged("Length");
            }
        }

        /// <summary>
        /// Set only at construction, so every dimension in this reading shares one unit for its
        /// lifetime.
        /// </summary>
        public string UnitOfMeasure { get; private set; }

        private DimensionReadingViewModel width;

        public DimensionReadingViewModel Width
        {
            get { return width; }
            set
            {
                width = value;
                RaisePropertyChanged("Width");
            }
        }
    }
}
