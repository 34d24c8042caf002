/*
 * Presents one weighing range of a device on a details screen. Capacity and readability are shown
 * read-only, each with its own format string, while the verification value can be edited. The
 * constructor keeps the range identifier and loads the stored verification value into its
 * property. Callers can lock or unlock editing through SetReadonly. Save sends a command through
 * the courier only when the verification value is dirty.
 */
namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails.ViewModel
{
    using Castle.Core.Logging;
    using MediatR;
    using NorreRo.Engine.ViewModels;
    using NorreRo.Engine.Workflow.Screen;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
    using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
    using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;

    public class WeighingDeviceCapacityViewModel : HubValidableModel, IScreenElement
    {
        #region Private Fields

        private readonly IRequestCourier _courier;

        /// <summary>
        /// Kept so that Save can address the range without holding on to the whole range object.
        /// </summary>
        private readonly WeighingRangeId _rangeId;

        #endregion Private Fields

        #region Public Constructors

        public WeighingDeviceCapacityViewModel(
            ILogger logger,
            IRequestCourier courier,
            WeighingDeviceDetailsTranslations translation,
            WeighingRangeDto range,
            int rangeNo) : base(logger, translation)
        {
            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }

            _courier = courier ?? throw new ArgumentNullException(nameof(courier));

            _rangeId = range.RangeId;
            // Shows the zero-based range number as one-based, so rangeNo 0 fills the header format
            // with 1.
            Header = ChangeableString.Create(translation, x => string.Format(CultureInfo.CurrentCulture, x.RangeFormat, rangeNo + 1));
            Capacity = new FormattedReadOnlyViewModelProperty<decimal>((decimal)range.Capacity)
            {
                FormatString = range.Capacity.Format
            };
            Readability = new FormattedReadOnlyViewModelProperty<decimal>((decimal)range.DValue)
            {
                FormatString = range.DValue.Format
            };
            // EValue may be null, so the property is nullable and its format falls back to an
            // empty string.
            Verification = new FormattedViewModelProperty<decimal?>(ViewModelPropertyOptions.Default)
            {
                FormatString = range.EValue?.Format ?? string.Empty
            };

            Verification.Init(range.EValue, null);
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Reflects only the verification flag, because verification is the only editable property.
        /// </summary>
        public bool IsReadonly => Verification.IsReadonly;

        public IChangeableString Header { get; }

        public FormattedReadOnlyViewModelProperty<decimal> Capacity { get; }

        public FormattedReadOnlyViewModelProperty<decimal> Readability { get; }

        public FormattedViewModelProperty<decimal?> Verification { get; }

        #endregion Public Properties

        #region Internal Methods

        /// <summary>
        /// With no argument it locks editing; passing false unlocks it again.
        /// </summary>
        internal void SetReadonly(bool readOnly = true)
        {
            Verification.IsReadonly = readOnly;
        }

        #endregion Internal Methods

        #region Public Methods

        public async Task<bool> Save(CancellationToken cancellationToken)
        {
            // When the value is unchanged, no command is sent.
            if (Verification.IsDirty)
            {
                // ConfigureAwait(true) resumes on the captured context, so code after the await
                // stays on the calling thread's context, such as the UI thread.
                await _courier.Send(
                    new SetWeighingRangeVerificationCommand
                    {
                        RangeVerification = new WeighingRangeVerificationCandidate
                        {
                            RangeId = _rangeId,
                            Verification = Verification
                        }
                    },
                    cancellationToken).ConfigureAwait(true);
            }

            // Returns true whether or not a command was sent; a failing send shows up as an
            // exception instead.
            return true;
        }

        #endregion Public Methods
    }
}
