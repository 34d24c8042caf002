/*
 * Holds the terminal section as five text fields for manufacturer, model, software version, serial
 * number and asset number, with option lists for manufacturer and model only. The constructor
 * registers all five fields with the validable base, and Dispose removes the same five once.
 * Initialize fills the two lists in a single mediator query, and SetData copies a TerminalDto into
 * the fields with Populate. RegisterValidationResult gives each field the same validation result,
 * and TerminalData rebuilds a TerminalDto by calling ValueAsLockable on every field. Save returns
 * true at once, so TerminalData is the way values leave.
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
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetTerminalTypes;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Translation = NorreRo.AWICC.Screens.ElectricalComponents.ElectricalComponentsTranslation;

namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections
{
    public class TerminalViewModel : HubValidableModel, IScreenElement
    {
        private readonly IMediator _mediator;
        private bool _isDisposed;

        /// <summary>
        /// Declared ahead of the constructor, but like every property initialiser these run before
        /// the constructor body, so both lists are empty and non-null until Initialize replaces
        /// them.
        /// </summary>
        public IReadOnlyCollection<string> Manufacturers { get; private set; } = Array.AsReadOnly(Array.Empty<string>());
        public IReadOnlyCollection<string> Models { get; private set; } = Array.AsReadOnly(Array.Empty<string>());

        public TerminalViewModel(ILogger logger,
            ElectricalComponentsTranslation translation,
            IMediator mediator) : base(logger, translation)
        {

            // The base constructor has already received translation; the discard only forces the
            // ArgumentNullException check.
            _ = translation ?? throw new ArgumentNullException(nameof(translation));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            // The keys here are string literals rather than nameof, so the compiler does not check
            // them against the translation class.
            Manufacturer = new ViewModelPropertyEx<string>("TerminalManufacturer",
                translation, ViewModelPropertyOptions.Ignore);

            Model = new ViewModelPropertyEx<string>("TerminalModel",
                translation, ViewModelPropertyOptions.Ignore);

            SoftwareVersion = new ViewModelPropertyEx<string>("TerminalSoftwareVersion",
                translation, ViewModelPropertyOptions.Ignore);

            SerialNo = new ViewModelPropertyEx<string>("TerminalSerialNo",
                translation, ViewModelPropertyOptions.Ignore);

            AssetNumber = new ViewModelPropertyEx<string>("TerminalAssetNumber",
                translation, ViewModelPropertyOptions.Ignore);

            // The same five fields must be listed again in RemoveValidables in Dispose.
            AddValidables(Manufacturer, Model, SoftwareVersion, SerialNo, AssetNumber);

        }

        public ViewModelPropertyEx<string> Manufacturer { get; }
        public ViewModelPropertyEx<string> Model { get; }
        /// <summary>
        /// SoftwareVersion, SerialNo and AssetNumber have no option list in this class.
        /// </summary>
        public ViewModelPropertyEx<string> SoftwareVersion { get; }
        public ViewModelPropertyEx<string> SerialNo { get; }
        public ViewModelPropertyEx<string> AssetNumber { get; }


        internal TerminalDto TerminalData 
        {
            get 
            {
                // A new TerminalDto is built on every read; the order of members in the
                // initialiser does not matter because each is set by name.
                return new TerminalDto {
                    AssetNumber = AssetNumber.ValueAsLockable(),
                    SerialNo = SerialNo.ValueAsLockable(),
                    Manufacturer = Manufacturer.ValueAsLockable(),
                    Model = Model.ValueAsLockable(),
                    SoftwareVersion = SoftwareVersion.ValueAsLockable()
                };
            }
        }
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) keeps the setters on the captured context; a null result sets
            // both lists to null instead of empty.
            var data = await _mediator.Send(new GetTerminalTypesQuery(), cancellationToken).ConfigureAwait(true);
            Manufacturers = data?.Manufacturers;
            Models = data?.Models;
        }

        /// <summary>
        /// One shared result is passed to all five fields; the call order here differs from the
        /// constructor's, but every field receives the same object.
        /// </summary>
        internal void RegisterValidationResult(Result<Unit, IValidationState> resp)
        {
            Model.RegisterValidatedResult(resp);
            Manufacturer.RegisterValidatedResult(resp);
            SoftwareVersion.RegisterValidatedResult(resp);
            AssetNumber.RegisterValidatedResult(resp);
            SerialNo.RegisterValidatedResult(resp);
        }

        /// <summary>
        /// terminal must not be null: the first Populate dereferences it and throws
        /// NullReferenceException.
        /// </summary>
        internal void SetData(TerminalDto terminal)
        {
            Model.Populate(terminal.Model);
            Manufacturer.Populate(terminal.Manufacturer);
            SoftwareVersion.Populate(terminal.SoftwareVersion);
            AssetNumber.Populate(terminal.AssetNumber);
            SerialNo.Populate(terminal.SerialNo);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            //Intentionally left blank
            return Task.FromResult(true);
        }
        protected override void Dispose(bool disposing)
        {
            // The guard limits RemoveValidables to one run, while base.Dispose below runs on every
            // call.
            if (!_isDisposed) {
                if (disposing) {
                    // dispose managed state (managed objects)
                    RemoveValidables(Manufacturer, Model, SoftwareVersion, SerialNo, AssetNumber);
                }
                _isDisposed = true;
            }
            // Call base class implementation.
            base.Dispose(disposing);
        }
    }
}
