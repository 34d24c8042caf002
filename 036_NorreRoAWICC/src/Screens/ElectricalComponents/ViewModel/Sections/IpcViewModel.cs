/*
 * Holds the industrial PC section of the electrical components screen: five string properties,
 * three of which have option lists. The parent calls Initialize to fetch the lists through the
 * mediator and SetData to fill the properties from an IpcDto. It later reads the values back
 * through IpcData and passes the shared validation result in through RegisterValidationResult.
 * Save does no work and always reports success.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Commands.SetElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetIpcTypes;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.AWICC.Screens.ElectricalComponents.ViewModel.Sections
{
    public class IpcViewModel : HubValidableModel, IScreenElement
    {
        private readonly IMediator _mediator;
        private bool _isDisposed = false;

        public ViewModelPropertyEx<string> Manufacturer { get; }
        public ViewModelPropertyEx<string> Model { get; }
        public ViewModelPropertyEx<string> OperatingSystem { get; }
        public ViewModelPropertyEx<string> OperationSystemRevision { get; }
        public ViewModelPropertyEx<string> AppSoftVersion { get; }
        /// <summary>
        /// The lists start as empty read-only arrays, so bindings see an empty list rather than
        /// null until Initialize runs. OperationSystemRevision and AppSoftVersion have no list.
        /// </summary>
        public IReadOnlyCollection<string> Manufacturers { get; private set; } = Array.AsReadOnly(Array.Empty<string>());
        public IReadOnlyCollection<string> Models { get; private set; } = Array.AsReadOnly(Array.Empty<string>());
        public IReadOnlyCollection<string> OperatingSystems { get; private set; } = Array.AsReadOnly(Array.Empty<string>());

        public IpcViewModel(ILogger logger, ElectricalComponentsTranslation translation, IMediator mediator) : base(logger, translation)
        {
            // The base constructor has already received the translation by the time this check
            // runs, because the base call executes first.
            if (translation == null)
            {
                throw new ArgumentNullException(nameof(translation));
            }
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            Manufacturer = new ViewModelPropertyEx<string>("IpcManufacturer", translation, ViewModelPropertyOptions.AutoRefresh);
            Model = new ViewModelPropertyEx<string>("IpcModel", translation, ViewModelPropertyOptions.AutoRefresh);
            OperatingSystem = new ViewModelPropertyEx<string>("IpcOperatingSystem", translation, ViewModelPropertyOptions.AutoRefresh);
            OperationSystemRevision = new ViewModelPropertyEx<string>("IpcOperationSystemRevision", translation, ViewModelPropertyOptions.AutoRefresh);
            AppSoftVersion = new ViewModelPropertyEx<string>("IpcAppSoftVersion", translation, ViewModelPropertyOptions.AutoRefresh);

            // All five properties are registered as validables, and Dispose removes the same five.
            // A property added above must be added to both calls.
            this.AddValidables(Manufacturer, Model, OperatingSystem, OperationSystemRevision, AppSoftVersion);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Because every read uses ?., a null response sets all three lists to null and
            // replaces the empty defaults.
            var dto = await _mediator.Send(new GetIpcTypesQuery(), cancellationToken).ConfigureAwait(true);
            Manufacturers = dto?.Manufacturers;
            Models = dto?.Models;
            OperatingSystems = dto?.OperatingSystems;
        }

        internal void RegisterValidationResult(Result<Unit, IValidationState> resp)
        {
            // Each of the five properties receives the same screen-wide result.
            Model.RegisterValidatedResult(resp);
            Manufacturer.RegisterValidatedResult(resp);
            OperatingSystem.RegisterValidatedResult(resp);
            OperationSystemRevision.RegisterValidatedResult(resp);
            AppSoftVersion.RegisterValidatedResult(resp);
        }

        /// <summary>
        /// Builds a new IpcDto on every read and takes each field through ValueAsLockable rather
        /// than the plain Value.
        /// </summary>
        public IpcDto IpcData
        {
            get
            {
                return new IpcDto()
                {
                    Model = Model.ValueAsLockable(),
                    Manufacturer = Manufacturer.ValueAsLockable(),
                    OperatingSystem = OperatingSystem.ValueAsLockable(),
                    OperationSystemRevision = OperationSystemRevision.ValueAsLockable(),
                    AppSoftVersion = AppSoftVersion.ValueAsLockable()
                };
            }
        }

        /// <summary>
        /// Fills each property with Populate. The ipcDto argument must not be null, since its
        /// members are read directly.
        /// </summary>
        internal void SetData(IpcDto ipcDto)
        {
            Model.Populate(ipcDto.Model);
            Manufacturer.Populate(ipcDto.Manufacturer);
            OperatingSystem.Populate(ipcDto.OperatingSystem);
            OperationSystemRevision.Populate(ipcDto.OperationSystemRevision);
            AppSoftVersion.Populate(ipcDto.AppSoftVersion);
        }

        /// <summary>
        /// The guard makes removal of the validables run once. Later calls go straight to
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    this.RemoveValidables(Manufacturer, Model, OperatingSystem, OperationSystemRevision, AppSoftVersion);
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
