/*
 * Holds an optional height, width and length for a parent view model. Error and message updates
 * are passed on to the parent through delegates taken from it at construction. The values are
 * turned into a savable dimension only when all three are set. Each setter raises change
 * notifications for all three properties, because whether one value is required depends on the
 * others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.ViewModels
{
    public class DimensionViewModel : BaseValidatingViewModel
    {
        private readonly Action _updateParentErrors;
        private readonly Action _updateParentMessages;

        /// <summary>
        /// Runs the two-argument constructor first, so the parent links exist before the values are
        /// copied. A null dimension leaves all three values empty and skips the first validation.
        /// </summary>
        public DimensionViewModel(BaseValidatingViewModel viewModel, bool valuesMandatory, PRIRONOR.Certificates.Common.ArmService.Dimension dimension)
            : this(viewModel, valuesMandatory)
        {
            if (dimension == null)
            {
                return;
            }
            // The source's Heigth property feeds Height.
            Height = dimension.Heigth;
            Width = dimension.Width;
            Length = dimension.Length;
            // Validates once after all three values are loaded, so any errors from loaded data
            // show at once.
            Validate();
        }

        /// <summary>
        /// Stores the parent's update methods as delegates so that the overrides below pass calls
        /// to that parent. The parent is also registered to hear validity changes.
        /// </summary>
        public DimensionViewModel(BaseValidatingViewModel viewModel, bool valuesMandatory)
        {
            _updateParentErrors = viewModel.UpdateParentErrors;
            _updateParentMessages = viewModel.UpdateParentMessages;
            ValuesMandatory = valuesMandatory;
            AddIsValidListener(viewModel);
        }

        public bool ValuesMandatory { get; private set; }

        private double? _height;
        public virtual double? Height
        {
            get { return _height; }
            set
            {
                _height = value;
                // Setting one value changes whether the other two must be filled, so all three are
                // re-announced.
                RaiseDimensionsChanged();
            }

        }

        private double? _width;
        public virtual double? Width
        {
            get { return _width; }
            set
            {
                _width = value;
                RaiseDimensionsChanged();
            }
        }

        private double? _length;
        public virtual double? Length
        {
            get { return _length; }
            set
            {
                _length = value;
                RaiseDimensionsChanged();
            }
        }

        public override void UpdateParentErrors()
        {
            _updateParentErrors();
        }

        public override void UpdateParentMessages()
        {
            _updateParentMessages();
        }

        /// <summary>
        /// Has no child view models, so it never supplies child messages.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Returns null unless all three values are set, for example height 2 and width null gives
        /// null.
        /// </summary>
        public PRIRONOR.Certificates.Common.Models.Dimension GetSaveableEntity()
        {
            if (!Height.HasValue || !Width.HasValue || !Length.HasValue)
            {
                return null;
            }

            return PRIRONOR.Certificates.Common.Models.Dimension.CreateDimension(Height.Value, Width.Value, Length.Value);
        }

        public void ClearDimensions()
        {
            // The chained assignment clears Length, then Width, then Height, and each step raises
            // three notifications.
            Height = Width = Length = null;
        }

        public bool AnyDimensionEntered()
        {
            return Height.HasValue || Width.HasValue || Length.HasValue;
        }

        private void RaiseDimensionsChanged()
        {
            RaisePropertyChanged(() => Height);
            RaisePropertyChanged(() => Width);
            RaisePropertyChanged(() => Length);
        }

        /// <summary>
        /// Exposes the protected translation lookup so the validator can build localized messages.
        /// </summary>
        public string GetTranslateMessage(string message)
        {
            return TryTranslateMessage(message);
        }
    }
}
