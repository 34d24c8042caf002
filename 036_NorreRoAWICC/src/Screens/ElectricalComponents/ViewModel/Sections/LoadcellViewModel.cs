/*
 * Holds the load cell section of the electrical components screen as five editable text fields:
 * manufacturer, model, type, serial number and firmware version, with option lists for the first
 * three. The constructor builds each field against the shared translation and registers it with
 * the validable base, and Dispose removes the same five again. Initialize fetches the option lists
 * through the mediator, SetData pushes stored values into the fields, RegisterValidationResult
 * hands one validation outcome to every field, and LoadCellData reads the fields back out as a
 * DTO. Save does no work, so data leaves this class only through LoadCellData.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;

using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;

using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetLoadcellTypes;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Translation = NorreRo.AWICC.Screens.ElectricalComponents.ElectricalComponentsTranslation;

namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections
{
    public class LoadcellViewModel : HubValidableModel, IScreenElement
    {
        private readonly IMediator _mediator;
        private bool _isDisposed;

        public LoadcellViewModel(ILogger logger,
            ElectricalComponentsTranslation translation,
            IMediator mediator) : base(logger, translation)
        {

            // The base constructor has already received translation by this point; the discard
            // only forces the null check, so a null argument throws ArgumentNullException here.
            _ = translation ?? throw new ArgumentNullException(nameof(translation));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            // Each field gets a translation key and the Ignore option; the first four keys are
            // string literals, while FirmwareVersion uses nameof, which yields the text
            // "FirmwareVersion" at compile time.
            Model = new ViewModelPropertyEx<string>("LoadCellModel",
                translation, ViewModelPropertyOptions.Ignore);

            Manufacturer = new ViewModelPropertyEx<string>("LoadCellManufacturer",
                translation, ViewModelPropertyOptions.Ignore);

            Type = new ViewModelPropertyEx<string>("LoadCellType",
                translation, ViewModelPropertyOptions.Ignore);

            SerialNumber = new ViewModelPropertyEx<string>("SerialNumber",
                translation, ViewModelPropertyOptions.Ignore);

            FirmwareVersion = new ViewModelPropertyEx<string>(nameof(Translation.FirmwareVersion),
                translation, ViewModelPropertyOptions.Ignore);

            // These are the same five fields that RemoveValidables drops in Dispose, so a field
            // added here must also be added there to keep registration and removal matched.
            AddValidables(Manufacturer, Model, Type, SerialNumber, FirmwareVersion);

        }


        public ViewModelPropertyEx<string> Manufacturer { get; }
        /// <summary>
        /// The option lists start as empty read-only arrays, so bindings see no items before
        /// Initialize runs.
        /// </summary>
        public IReadOnlyCollection<string> Manufacturers { get; private set; } = Array.AsReadOnly(Array.Empty<string>());

        public ViewModelPropertyEx<string> Model { get; }
        public IReadOnlyCollection<string> Models { get; private set; } = Array.AsReadOnly(Array.Empty<string>());

        public ViewModelPropertyEx<string> Type { get; }
        public IReadOnlyCollection<string> Types { get; private set; } = Array.AsReadOnly(Array.Empty<string>());

        public ViewModelPropertyEx<string> SerialNumber { get; }

        public ViewModelPropertyEx<string> FirmwareVersion { get; }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured context, for example the UI thread, so
            // the list setters below run there. If the query returns null, the null-conditional
            // reads make all three lists null instead of keeping their empty defaults.
            var types = await _mediator.Send(new GetLoadcellTypesQuery(), cancellationToken).ConfigureAwait(true);
            Manufacturers = types?.Manufacturers;
            Models = types?.Models;
            Types = types?.Types;
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            //Intentionally left blank
            return Task.FromResult(true);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes RemoveValidables run at most once even if Dispose is called
            // repeatedly, while base.Dispose below still runs on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects)
                    RemoveValidables(Manufacturer, Model, Type, SerialNumber, FirmwareVersion);
                }

                _isDisposed = true;
            }

            // Call base class implementation.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The whole result, either a success Unit or a failure IValidationState, is passed
        /// unchanged to each of the five fields in turn, with no branching on its outcome.
        /// </summary>
        internal void RegisterValidationResult(Result<Unit, IValidationState> resp)
        {
            Type.RegisterValidatedResult(resp);
            Model.RegisterValidatedResult(resp);
            Manufacturer.RegisterValidatedResult(resp);
            SerialNumber.RegisterValidatedResult(resp);
            FirmwareVersion.RegisterValidatedResult(resp);
        }

        internal void SetData(string loadcellManufacturer, string loadcellModel, string loadcellType,
            string serialNumber, string firmwareVersion)
        {
            // Arguments map by position: SetData("M", "X", "T", "S1", "V2") puts M in
            // Manufacturer, X in Model, T in Type, S1 in SerialNumber and V2 in FirmwareVersion.
            Manufacturer.Value = loadcellManufacturer;
            Model.Value = loadcellModel;
            Type.Value = loadcellType;
            SerialNumber.Value = serialNumber;
            FirmwareVersion.Value = firmwareVersion;
        }

        internal LoadcellDto LoadCellData
        {
            get
            {

                // A new LoadcellDto is built from the five field properties on every read; nothing
                // is cached between reads.
                return new LoadcellDto
                {
                    Type = Type,
                    Manufacturer = Manufacturer,
                    Model = Model,
                    SerialNumber = SerialNumber,
                    FirmwareVersion = FirmwareVersion,
                };
            }
        }
    }



}
