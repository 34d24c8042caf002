/*
 * Holds the RTC section as string fields for model, version and serial number and two bool flags
 * for IO extension and FIM module, with an option list only for models. Unlike the motor and load
 * cell sections, values enter through SetData as one RtcDto whose members are passed to each
 * field's Populate. They leave through RtcData, which calls ValueAsLockable on each field. The
 * constructor registers all five fields with the validable base, Dispose removes them once, and
 * Initialize loads the model list through the mediator.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine;

using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetRtcTypes;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Translation = NorreRo.AWICC.Screens.ElectricalComponents.ElectricalComponentsTranslation;

namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections
{
    public class RtcViewModel : HubValidableModel, IScreenElement
    {
        private readonly IMediator _mediator;
        private bool _isDisposed;

        public RtcViewModel(ILogger logger,
            ElectricalComponentsTranslation translation,
            IMediator mediator) : base(logger, translation)
        {

            _ = translation ?? throw new ArgumentNullException(nameof(translation));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            Model = new ViewModelPropertyEx<string>("RtcModel",
                translation, ViewModelPropertyOptions.Ignore);

            Version = new ViewModelPropertyEx<string>("RtcVersion",
                translation, ViewModelPropertyOptions.Ignore);

            // IoExtension and FimModule are typed bool, so they carry a flag rather than text, yet
            // they share the same registration, validation and disposal path as the string fields.
            IoExtension = new ViewModelPropertyEx<bool>("RtcIoExtension",
                translation, ViewModelPropertyOptions.Ignore);

            FimModule = new ViewModelPropertyEx<bool>("RtcFimModule",
                translation, ViewModelPropertyOptions.Ignore);

            SerialNumber = new ViewModelPropertyEx<string>("RtcSerialNumber",
                translation, ViewModelPropertyOptions.Ignore);

            AddValidables(Model, Version, IoExtension, FimModule, SerialNumber);

        }



        public ViewModelPropertyEx<string> Model { get; }

        /// <summary>
        /// Only the model has an option list; version, serial number and the two flags have none in
        /// this class.
        /// </summary>
        public IReadOnlyCollection<string> Models { get; private set; } = Array.AsReadOnly(Array.Empty<string>());

        public ViewModelPropertyEx<string> Version { get; }

        public ViewModelPropertyEx<bool> IoExtension { get; }

        public ViewModelPropertyEx<bool> FimModule { get; }

        public ViewModelPropertyEx<string> SerialNumber { get; }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // The query result is assigned as is, so a null result leaves Models null instead of
            // an empty collection; ConfigureAwait(true) keeps the assignment on the captured
            // context.
            var data = await _mediator.Send(new GetRtcTypesQuery(), cancellationToken).ConfigureAwait(true);
            Models = data;
        }

        /// <summary>
        /// This DTO getter is public, where the other sections expose theirs internally; a new
        /// RtcDto is built on every read.
        /// </summary>
        public RtcDto RtcData
        {
            get
            {

                return new RtcDto
                {

                    FimModule = FimModule.ValueAsLockable(),
                    IoExtension = IoExtension.ValueAsLockable(),
                    Version = Version.ValueAsLockable(),
                    Model = Model.ValueAsLockable(),
                    SerialNumber = SerialNumber.ValueAsLockable(),

                };
            }
        }

        /// <summary>
        /// The same result is handed to all five fields, including both bool flags.
        /// </summary>
        internal void RegisterValidationResult(Result<Unit, IValidationState> resp)
        {
            Model.RegisterValidatedResult(resp);
            Version.RegisterValidatedResult(resp);
            IoExtension.RegisterValidatedResult(resp);
            FimModule.RegisterValidatedResult(resp);
            SerialNumber.RegisterValidatedResult(resp);
        }

        /// <summary>
        /// rtcDto must not be null: each line dereferences it, so a null argument throws
        /// NullReferenceException at the first Populate.
        /// </summary>
        internal void SetData(RtcDto rtcDto)
        {
            Model.Populate(rtcDto.Model);
            IoExtension.Populate(rtcDto.IoExtension);
            FimModule.Populate(rtcDto.FimModule);
            Version.Populate(rtcDto.Version);
            SerialNumber.Populate(rtcDto.SerialNumber);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            //Intentionally left blank
            return Task.FromResult(true);
        }

        protected override void Dispose(bool disposing)
        {
            // The guard keeps RemoveValidables to one run; base.Dispose is still called every
            // time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects)
                    RemoveValidables(Model, Version, IoExtension, FimModule, SerialNumber);
                }

                _isDisposed = true;
            }

            // Call base class implementation.
            base.Dispose(disposing);
        }
    }
}
