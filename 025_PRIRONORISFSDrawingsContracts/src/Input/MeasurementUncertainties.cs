using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.DataModels;

namespace PRIRONOR.ISFS.Drawings.Contracts.Input
{
    /// <summary>
    ///     MeasurementUncertainties class gets populated for object of <see cref="MeasurementUncertainity"/>. This model holds data to be drawn.
    /// </summary>
    [Serializable]
    public class MeasurementUncertainties : ICloneable
    {
        /// <summary>
        /// The parameterless constructor starts with an empty list so that callers and the XML
        /// serializer can add items without a null check.
        /// </summary>
        public MeasurementUncertainties()
        {
            MeasurementUncertainities = new List<MeasurementUncertainity>();
        }

        /// <summary>
        /// Constructor for marshaling data between assemblies
        /// </summary>
        /// <param name="relativeUncertaintyAxisTranslation">Relative uncertainty Axis translation</param>
        /// <param name="absoluteUncertaintyAxisTranslation">Absolute uncertainty Y Axis translation</param>
        /// <param name="absoluteUncertaintyXAxisTranslation">Absolute uncertainty X Axis translation</param>
        /// <param name="weighingRangeAxisDescription">Weighing Range Axis translation</param>
        /// <param name="measurementUncertainities">Collection of object of <see cref="MeasurementUncertainity"/></param>
        public MeasurementUncertainties(TranslatableItem relativeUncertaintyAxisTranslation, TranslatableItem absoluteUncertaintyAxisTranslation, TranslatableItem absoluteUncertaintyXAxisTranslation, TranslatableItem weighingRangeAxisDescription, IEnumerable<MeasurementUncertainity> measurementUncertainities)
        {
            // Each axis label is cloned, so the new instance shares no TranslatableItem with the
            // caller. Every translation argument must be non-null, because Clone is called on it
            // directly.
            RelativeUncertaintyAxisTranslation = relativeUncertaintyAxisTranslation.Clone() as TranslatableItem;
            AbsoluteUncertaintyAxisTranslation = absoluteUncertaintyAxisTranslation.Clone() as TranslatableItem;
            WeighingRangeAxisDescription = weighingRangeAxisDescription.Clone() as TranslatableItem;
            // The argument order differs from the property order: the X axis translation is the
            // third parameter but is assigned last. Keep the copy constructor's argument list in
            // the same parameter order.
            AbsoluteUncertaintyXAxisTranlation = absoluteUncertaintyXAxisTranslation.Clone() as TranslatableItem;
            // A null sequence gives an empty list, so MeasurementUncertainities is never null
            // after this constructor. Each item is cloned so that the copy's list holds its own
            // objects.
            MeasurementUncertainities = measurementUncertainities == null
                ? new List<MeasurementUncertainity>()
                : measurementUncertainities.Select(x => x.Clone() as MeasurementUncertainity).ToList();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other">Object for Deep copy</param>
        private MeasurementUncertainties(MeasurementUncertainties other)
            : this(other.RelativeUncertaintyAxisTranslation, other.AbsoluteUncertaintyAxisTranslation, other.AbsoluteUncertaintyXAxisTranlation, other.WeighingRangeAxisDescription, other.MeasurementUncertainities)
        {
            TestId = other.TestId;
            AbsoluteAxisStringFormat = other.AbsoluteAxisStringFormat;
        }

        /// <summary>
        /// Property "MeasurementUncertainities" represents collection of object of <see cref="MeasurementUncertainity"/>.
        /// </summary>
        public List<MeasurementUncertainity> MeasurementUncertainities { get; set; }

        /// <summary>
        /// Property "RelativeUncertaintyAxisTranslation" represents Relative Uncertainty Axis translation.
        /// </summary>
        public TranslatableItem RelativeUncertaintyAxisTranslation { get; set; }
        /// <summary>
        /// Property "AbsoluteUncertaintyAxisTranslation" represents Absolute Uncertainty Y-Axis translation.
        /// </summary>
        public TranslatableItem AbsoluteUncertaintyAxisTranslation { get; set; }
        /// <summary>
        /// Property "WeighingRangeAxisDescription" represents WeighingRange Axis description.
        /// </summary>
        public TranslatableItem WeighingRangeAxisDescription { get; set; }
        /// <summary>
        /// Property "AbsoluteAxisStringFormat" represents the absolute axis string format.
        /// </summary>
        public string AbsoluteAxisStringFormat { get; set; }
        /// <summary>
        /// Id of the test set
        /// </summary>
        public Guid TestId { get; set; }
        /// <summary>
        /// Property to draw AbsoluteUncertainty X axis. 
        /// </summary>
        public TranslatableItem AbsoluteUncertaintyXAxisTranlation { get; set; }

        #region ICloneable Members
        /// <summary>
        /// Creates a deep copy of the model which can be used for marshalling between a 32 bit and 64 bit dll.
        /// If this is not implemented, this model cannot be marshalled and will result in an exception.
        /// </summary>
        /// <returns>Deep cloned object of this instance.</returns>
        public object Clone()
        {
            // This goes through the private copy constructor, which re-enters the public
            // constructor and so clones every label and list item.
            return new MeasurementUncertainties(this);
        }
        #endregion
    }
}
