/*
 * Edits a device's building, floor, room and optional notes. Initialize loads the stored location
 * through the request courier, registers it on each field, hooks change handlers and runs a first
 * validation. After that, each edit to a text field runs the data validator and the base
 * validation again, and the per-field results are pushed back onto the properties. Save sends a
 * set command and registers its result on the fields in the same way. Notes is sent only while
 * UseNotes is true.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Application;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Commands;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Queries;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.ScreenElements.DeviceLocation.ViewModel
{
    public class DeviceLocationViewModel : HubValidableModel, IScreenElement
    {
        private readonly IRequestCourier _courier;
        /// <summary>
        /// Validates a candidate built from the current field values in ValidateDataAsync.
        /// </summary>
        private IDataValidator<DeviceLocationCandidate> _dataValidator;
        /// <summary>
        /// Makes the validable removal in Dispose run only once, even if Dispose is called
        /// repeatedly.
        /// </summary>
        private bool _isDisposed;

        public ViewModelPropertyEx<string> Building { get; }
        public ViewModelPropertyEx<string> Floor { get; }
        public ViewModelPropertyEx<string> Room { get; }
        public ViewModelPropertyEx<string> Notes { get; }
        /// <summary>
        /// Decides whether Notes is included in the validated and saved candidate. It is neither a
        /// validable nor hooked to OnAfterChange.
        /// </summary>
        public ViewModelPropertyEx<bool> UseNotes { get; }

        public DeviceLocationViewModel(ILogger logger, 
            IRequestCourier courier,
            IDataValidator<DeviceLocationCandidate> dataValidator,
            DeviceLocationTranslations translation)
            : base(logger, translation)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));

            Building = new ViewModelPropertyEx<string>(nameof(Building), translation, ViewModelPropertyOptions.Default);
            Floor = new ViewModelPropertyEx<string>(nameof(Floor), translation, ViewModelPropertyOptions.Default);
            Room = new ViewModelPropertyEx<string>(nameof(Room), translation, ViewModelPropertyOptions.Default);
            Notes = new ViewModelPropertyEx<string>(nameof(Notes), translation, ViewModelPropertyOptions.Default);
            UseNotes = new ViewModelPropertyEx<bool>(nameof(UseNotes), translation, ViewModelPropertyOptions.Default);

            // Registers the four text fields with the base validation so that
            // base.ValidateDataAsync covers them; UseNotes is not included.
            this.AddValidables(Building, Floor, Room, Notes);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured context, so the property updates that
            // follow run where they started.
            var getLocationResult = await SendGetDeviceLocationQuery(cancellationToken).ConfigureAwait(true);

            // Each field is registered against the query result through a selector that picks its
            // member of DeviceLocationResponse. UseNotes uses the notified variant because it is
            // not a validated field.
            Building.RegisterValidatedResult(getLocationResult, x => x.Building);
            Floor.RegisterValidatedResult(getLocationResult, x => x.Floor);
            Room.RegisterValidatedResult(getLocationResult, x => x.Room);
            Notes.RegisterValidatedResult(getLocationResult, x => x.Notes);
            UseNotes.RegisterNotifiedResult(getLocationResult, x => x.UseNotes);

            // Handlers are attached only after the loaded values are registered, so any
            // AfterChange raised while loading does not trigger revalidation.
            Building.AfterChange += OnAfterChange;
            Floor.AfterChange += OnAfterChange;
            Room.AfterChange += OnAfterChange;
            Notes.AfterChange += OnAfterChange;

            await ValidateDataAsync(cancellationToken).ConfigureAwait(true);
        }

        public void SetReadOnly(bool readOnly)
        {
            // UseNotes is not changed here and keeps its own read-only state.
            Building.IsReadonly = Floor.IsReadonly = Room.IsReadonly = Notes.IsReadonly = readOnly;
        }

        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            // Notes is sent as null while UseNotes is false, so notes that are not in use are left
            // out of validation.
            var getResultTask = _dataValidator
                .ValidateAsync(new DeviceLocationCandidate
                {
                    Building = Building,
                    Floor = Floor,
                    Room = Room,
                    Notes = UseNotes ? Notes : null
                }, cancellationToken);

            // Finally runs the lambda whether the result succeeded or failed, registers that
            // result on every field, and passes it on unchanged.
            var getResult = (await getResultTask.ConfigureAwait(true)).Finally(res =>
             {
                 Building.RegisterValidatedResult(res);
                 Floor.RegisterValidatedResult(res);
                 Room.RegisterValidatedResult(res);
                 Notes.RegisterValidatedResult(res);
                 UseNotes.RegisterNotifiedResult(res);
                 return res;
             });

            // Both checks must pass. For example, if the validator succeeds but a base validable
            // fails, the method returns false.
            var validationResult = await base.ValidateDataAsync(cancellationToken).ConfigureAwait(true);

            return getResult.IsSuccess && validationResult;
        }

        /// <summary>
        /// This is async void because it is an event handler and nothing awaits it, so each edit
        /// starts its own validation pass without cancellation.
        /// </summary>
        async void OnAfterChange(object sender, AfterChangeEventArgs e)
        {
            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(true);
        }

        /// <summary>
        /// Delegates to the overridable SendCommand and returns its success flag.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return SendCommand(cancellationToken);
        }

        /// <summary>
        /// Virtual so that a derived class can replace how the stored location is fetched.
        /// </summary>
        protected virtual Task<Result<DeviceLocationResponse, IValidationState>> SendGetDeviceLocationQuery(CancellationToken cancellationToken)
        {
            return _courier.Send(new GetDeviceLocationQuery(), cancellationToken);
        }

        protected virtual async Task<bool> SendCommand(CancellationToken cancellationToken)
        {
            // The command carries the same candidate shape as validation, with Notes null when
            // UseNotes is false. The response is registered on every field, and only its IsSuccess
            // is returned.
            var result = (await _courier.Send(new SetDeviceLocationCommand
            {
                Location = new DeviceLocationCandidate
                {
                    Building = Building,
                    Floor = Floor,
                    Room = Room,
                    Notes = UseNotes ? Notes : null
                }
            }, cancellationToken).ConfigureAwait(true)).Finally(res =>
            {

                Building.RegisterValidatedResult(res);
                Floor.RegisterValidatedResult(res);
                Room.RegisterValidatedResult(res);
                Notes.RegisterValidatedResult(res);
                UseNotes.RegisterNotifiedResult(res);

                return res.IsSuccess;
            });

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The validables are removed only on the first call with disposing true, but
                    // base.Dispose is still called every time.
                    this.RemoveValidables(Building, Floor, Room);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
