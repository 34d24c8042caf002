/*
 * Holds the motor section as four text fields, motor manufacturer and model plus VFD manufacturer
 * and model, each with a matching option list. The constructor creates the fields with translation
 * keys taken by nameof from the translation class and registers them with the validable base, and
 * Dispose unregisters the same four once. Initialize loads all four option lists in one mediator
 * query, SetData and RegisterValidationResult feed values and validation outcomes into the fields,
 * and MotorData reads them back as a DTO. Save completes with true immediately, so the DTO getter
 * is the only way data leaves.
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
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetMotorTypes;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Translation = NorreRo.AWICC.Screens.ElectricalComponents.ElectricalComponentsTranslation;

namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections
{
    public class MotorViewModel : HubValidableModel, IScreenElement
    {
        private readonly IMediator _mediator;
        private bool _isDisposed;

        public MotorViewModel(ILogger logger,
            ElectricalComponentsTranslation translation,
            IMediator mediator) : base(logger, translation)
        {

            // The base constructor already has translation; the discard only forces the null
            // check, throwing ArgumentNullException for null.
            _ = translation ?? throw new ArgumentNullException(nameof(translation));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            // nameof turns each Translation member into its name as a string, so renaming that
            // member also changes the key used here.
            Model = new ViewModelPropertyEx<string>(nameof(Translation.MotorModel),
                translation, ViewModelPropertyOptions.Ignore);

            Manufacturer = new ViewModelPropertyEx<string>(nameof(Translation.MotorManufacturer),
                translation, ViewModelPropertyOptions.Ignore);

            VFDModel = new ViewModelPropertyEx<string>(nameof(Translation.VFDModel),
                translation, ViewModelPropertyOptions.Ignore);

            VFDManufacturer = new ViewModelPropertyEx<string>(nameof(Translation.VFDManufacturer),
                translation, ViewModelPropertyOptions.Ignore);

            // The same four fields appear in RemoveValidables in Dispose; registration and removal
            // must list the same set.
            AddValidables(Manufacturer, Model, VFDManufacturer, VFDModel);

        }


        public ViewModelPropertyEx<string> Manufacturer { get; }
        /// <summary>
        /// Each list starts empty and read-only, so a bound selector shows no options until
        /// Initialize completes.
        /// </summary>
        public IReadOnlyCollection<string> Manufacturers { get; private set; } = Array.AsReadOnly(Array.Empty<string>());

        public ViewModelPropertyEx<string> Model { get; }
        public IReadOnlyCollection<string> Models { get; private set; } = Array.AsReadOnly(Array.Empty<string>());



        public ViewModelPropertyEx<string> VFDManufacturer { get; }
        public IReadOnlyCollection<string> VFDManufacturers { get; private set; } = Array.AsReadOnly(Array.Empty<string>());

        public ViewModelPropertyEx<string> VFDModel { get; }
        public IReadOnlyCollection<string> VFDModels { get; private set; } = Array.AsReadOnly(Array.Empty<string>());


        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) keeps the four setters on the captured context. A null query
            // result sets all four lists to null rather than back to empty.
            var types = await _mediator.Send(new GetMotorTypesQuery(), cancellationToken).ConfigureAwait(true);
            Manufacturers = types?.Manufacturers;
            Models = types?.Models;
            VFDManufacturers = types?.VFDManufacturers;
            VFDModels = types?.VFDModels;
        }



        /// <summary>
        /// The body assigns in a different order than the parameters, but the mapping is by name:
        /// SetData("A", "B", "C", "D") gives Manufacturer A, Model B, VFDManufacturer C and
        /// VFDModel D.
        /// </summary>
        internal void SetData(string motorManufacturer, string motorModel, string vfdManufacturer, string vfdModel)
        {
            Model.Value = motorModel;
            Manufacturer.Value = motorManufacturer;
            VFDManufacturer.Value = vfdManufacturer;
            VFDModel.Value = vfdModel;
        }

        /// <summary>
        /// One shared result goes to each of the four fields; none is skipped whatever the outcome.
        /// </summary>
        internal void RegisterValidationResult(Result<Unit, IValidationState> resp)
        {
            Model.RegisterValidatedResult(resp);
            Manufacturer.RegisterValidatedResult(resp);
            VFDModel.RegisterValidatedResult(resp);
            VFDManufacturer.RegisterValidatedResult(resp);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            //Intentionally left blank
            return Task.FromResult(true);
        }

        protected override void Dispose(bool disposing)
        {
            // The guard keeps RemoveValidables to a single run, while base.Dispose still runs on
            // every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects)
                    RemoveValidables(Manufacturer, Model, VFDManufacturer, VFDModel);
                }

                _isDisposed = true;
            }

            // Call base class implementation.
            base.Dispose(disposing);
        }

        internal MotorDto MotorData
        {
            get
            {

                // A fresh MotorDto is built from the four field properties on each read.
                return new MotorDto
                {
                    Manufacturer = Manufacturer,
                    Model = Model,
                    VFDManufacturer = VFDManufacturer,
                    VFDModel = VFDModel
                };
            }
        }
    }
}
