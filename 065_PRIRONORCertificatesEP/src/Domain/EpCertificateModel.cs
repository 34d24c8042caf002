/*
 * Holds one certificate's data: codes and sample flag parsed from its id, stages, device,
 * customer, calibration notes, order number, memo and a tests container. Most mutators require
 * State to be Initial, validate input synchronously through the model validator, store it, then
 * dispatch an event, usually built by the type mapper. Device and customer are also watched
 * through their changing and changed events, so edits made on those child models get the same
 * state check, validation and event. Finish, Cancel and Suspend leave Initial for good, and each
 * dispatches one event per certificate id rebuilt from the base id, every set code and the sample
 * postfix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.EP.Application.Customer.Events;
using PRIRONOR.Certificates.EP.Domain.CustomerData;
using PRIRONOR.Certificates.Shared.Domain.DeviceLocation;
using PRIRONOR.Certificates.EP.Domain.Services;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events;
using PRIRONOR.Certificates.EP.Storage.Application.CalibrationNotes.Events;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Events;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain
{
    /// <summary>
    /// EP certificate domain model
    /// </summary>
    public class EpCertificateModel
    {
        /// <summary>
        /// Marks a sample certificate; CheckForSample looks for it, GetBaseId strips it and
        /// GetCertificateIds appends it again.
        /// </summary>
        public const string SampleCertificatePostfix = "-S";
        /// <summary>
        /// Each code is matched case-insensitively at the end of an id, with or without the sample
        /// postfix, and GetBaseId removes it.
        /// </summary>
        public const string IntermediateCertificateCode = "PHARMA";
        public const string EuropeanCertificateCode = "EP";
        public const string UnitedStatesCertificateCode = "USP";
        public const string JapanCertificateCode = "JP";
        public const string ChinaCertificateCode = "CP";
        public const string IndiaCertificateCode = "IP";

        // Certificate ID base part, without certificate codes and sample postfix
        public string CertificateIdBase { get; }

        /// <summary>
        /// Fixed at construction: true when the id contains "-S-" or ends with "-S", ignoring case.
        /// </summary>
        public bool IsSample { get; }

        /// <summary>
        /// Flags parsed from the id at construction; afterwards only SetCertificateCode changes
        /// them.
        /// </summary>
        public CertificateCodes CertificateCodes { get; private set; }

        public string ServiceProvider { get; }

        /// <summary>
        /// Stored exactly as passed to SetOrderNumber, with no format or null check.
        /// </summary>
        public string OrderNumber { get; private set; }
        public string Memo { get; private set; }

        /// <summary>
        /// The argument helpers check the memo and its 500-character limit before it is stored; the
        /// event carries the memo exactly as passed in.
        /// </summary>
        public void SetMemo(string memo)
        {
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            Memo = memo.RequireArgument(nameof(memo)).NotLongerThan(500);
            _dispatcher.Dispatch(new MemoChangedEvent { Memo = memo });
        }

        /// <summary>
        /// Set to Initial by the constructor and changed only by Finish, Cancel or Suspend, each of
        /// which requires Initial, so there is no way back.
        /// </summary>
        public CertificateState State { get; private set; }

        /// <summary>
        /// Defaults to AsFound and AsLeft; ValidateTestsFinished ignores the tests of any stage not
        /// set here.
        /// </summary>
        public CertificateStages CertificateStages { get; private set; }

        public CalibrationInfoModel CalibrationNotes { get; private set; }

        /// <summary>
        /// Sets calibration notes. Model is validated.
        /// </summary>
        public void SetCalibrationNotes(CalibrationInfoModel calibNotes)
        {
            // The test check runs before the state check, so unfinished tests produce the test
            // error even when the certificate is no longer Initial.
            ValidateTestsFinished();
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            calibNotes.RequireArgument(nameof(calibNotes)).NotNull();
            // GetAwaiter().GetResult() blocks until validation completes and rethrows its
            // exception directly rather than wrapped in an AggregateException.
            _validator.Validate(calibNotes).GetAwaiter().GetResult();
            CalibrationNotes = calibNotes;
            _dispatcher.Dispatch(_mapper.Map<CalibrationInfoModel, CalibrationNotesSetEvent>(CalibrationNotes));
        }


        /// <summary>
        /// Weighing device model.
        /// </summary>
        public WeighingDeviceModel Device { get; private set; }

        /// <summary>
        /// Sets weighing device model. Model is validated.
        /// </summary>
        public void SetDevice(WeighingDeviceModel device)
        {
            // The device can only be replaced while no AsFound or AsLeft test has been
            // instantiated.
            ValidateTestsInstantiated();
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            // Every range of the device must have CanEdit false, otherwise the range check fails
            // with the message given here.
            device.RequireArgument(nameof(device)).NotNull()
                .Value.Ranges.RequireArgument(nameof(device.Ranges))
                .ElementsMust<IIndexableReadOnlyCollection<WeighingDeviceRangeModel>, WeighingDeviceRangeModel>(r => !r.CanEdit, "Verification cannot be editable");
            _validator.Validate(device).GetAwaiter().GetResult();
            // Detaches the handlers from the previous device so its later edits no longer reach
            // this certificate; setting the same instance again leaves exactly one subscription of
            // each handler.
            if (Device != null)
            {
                Device.LocationChanging -= OnDeviceLocationChanging;
                Device.LocationChanged -= OnDeviceLocationChanged;
                Device.TerminalChanging -= OnDeviceTerminalChanging;
                Device.TerminalChanged -= OnDeviceTerminalChanged;
            }
            Device = device;
            Device.LocationChanging += OnDeviceLocationChanging;
            Device.LocationChanged += OnDeviceLocationChanged;
            Device.TerminalChanging += OnDeviceTerminalChanging;
            Device.TerminalChanged += OnDeviceTerminalChanged;
            // Order of events: device created first, then location and terminal, each only when
            // present and only after that part passes validation.
            _dispatcher.Dispatch(_mapper.Map<WeighingDeviceModel, WeighingDeviceCreatedEvent>(Device));
            if (Device.Location != null)
            {
                _validator.Validate(Device.Location).GetAwaiter().GetResult();
                _dispatcher.Dispatch(_mapper.Map<DeviceLocationModel, DeviceLocationSetEvent>(Device.Location));
            }
            if (Device.Terminal != null)
            {
                _validator.Validate(Device.Terminal).GetAwaiter().GetResult();
                _dispatcher.Dispatch(_mapper.Map<TerminalDataModel, TerminalDataSetEvent>(Device.Terminal));
            }
        }

        /// <summary>
        /// Runs while the device raises its changing event; an exception thrown here reaches the
        /// code that raised it.
        /// </summary>
        private void OnDeviceLocationChanging(object sender, ValueChangingEventArgs<DeviceLocationModel> args)
        {
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            _validator.Validate(args.Value).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Repeats the state check and validation, then sends the same event that SetDevice sends
        /// for an initial location.
        /// </summary>
        private void OnDeviceLocationChanged(object sender, ValueChangedEventArgs<DeviceLocationModel> args)
        {
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            _validator.Validate(args.Value).GetAwaiter().GetResult();
            _dispatcher.Dispatch(_mapper.Map<DeviceLocationModel, DeviceLocationSetEvent>(args.Value));
        }

        /// <summary>
        /// Terminal counterpart of OnDeviceLocationChanging.
        /// </summary>
        private void OnDeviceTerminalChanging(object sender, ValueChangingEventArgs<TerminalDataModel> args)
        {
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            _validator.Validate(args.Value).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Terminal counterpart of OnDeviceLocationChanged, sending the event SetDevice uses for an
        /// initial terminal.
        /// </summary>
        private void OnDeviceTerminalChanged(object sender, ValueChangedEventArgs<TerminalDataModel> args)
        {
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            _validator.Validate(args.Value).GetAwaiter().GetResult();
            _dispatcher.Dispatch(_mapper.Map<TerminalDataModel, TerminalDataSetEvent>(args.Value));
        }

        /// <summary>
        /// Certificate data customer
        /// </summary>

        public CustomerModel Customer { get; private set; }

        /// <summary>
        /// Same pattern as SetDevice: refused once tests are instantiated, validates the whole
        /// customer, rewires the contact handlers, then dispatches a customer event followed by a
        /// contact event when a contact is present.
        /// </summary>
        public void SetCustomer(CustomerModel customer)
        {
            ValidateTestsInstantiated();
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            customer.RequireArgument(nameof(customer)).NotNull();
            _validator.Validate(customer).GetAwaiter().GetResult();
            // Detaches from the previous customer so its contact edits stop producing events for
            // this certificate.
            if (Customer != null)
            {
                Customer.CustomerContactChanging -= OnCustomerContactChanging;
                Customer.CustomerContactChanged -= OnCustomerContactChanged;
            }
            Customer = customer;
            Customer.CustomerContactChanging += OnCustomerContactChanging;
            Customer.CustomerContactChanged += OnCustomerContactChanged;
            _dispatcher.Dispatch(_mapper.Map<CustomerModel, CustomerCreatedEvent>(Customer));
            if (Customer.CustomerContact != null)
            {
                _validator.Validate(Customer.CustomerContact).GetAwaiter().GetResult();
                _dispatcher.Dispatch(_mapper.Map<CustomerContactModel, CustomerContactSetEvent>(Customer.CustomerContact));
            }
        }

        /// <summary>
        /// Runs before a customer's contact changes; an exception thrown here reaches the customer
        /// that raised the event.
        /// </summary>
        private void OnCustomerContactChanging(object sender, ValueChangingEventArgs<CustomerContactModel> args)
        {
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            _validator.Validate(args.Value).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Validates the new contact again and sends the same event SetCustomer sends for an
        /// initial contact.
        /// </summary>
        private void OnCustomerContactChanged(object sender, ValueChangedEventArgs<CustomerContactModel> args)
        {
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            _validator.Validate(args.Value).GetAwaiter().GetResult();
            _dispatcher.Dispatch(_mapper.Map<CustomerContactModel, CustomerContactSetEvent>(args.Value));
        }

        /// <summary>
        /// AsFound and AsLeft tests container
        /// </summary>
        public TestDetailsModel Tests { get; }

        /// <summary>
        /// Change certificate data stages
        /// </summary>
        /// <param name="stages"></param>
        public void ChangeStages(CertificateStages stages)
        {
            // Adding a stage is always allowed while Initial; only removing one is restricted.
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            // AsFound cannot be dropped once the tests container holds an AsFound part, even if
            // none of its tests has been instantiated.
            if (!stages.HasFlag(CertificateStages.AsFound) && Tests.AsFound != null) throw new DomainModelException("Cannot remove already instantiated AsFound tests");
            if (!stages.HasFlag(CertificateStages.AsLeft))
            {
                // AsLeft can still be dropped while its part exists, as long as none of its tests
                // is instantiated; this rule throws a validation exception, not a model exception.
                if (Tests?.AsLeft?.AnyTestInstantiated == true) throw new DomainValidationException("Cannot skip as left tests after tests has been instantiated");
            }
            CertificateStages = stages;
            _dispatcher.Dispatch(new CertificateStagesChangedEvent() { Stages = CertificateStages });
        }

        public void SetOrderNumber(string orderNumber)
        {
            // Refused once any test is instantiated; null or empty order numbers are accepted.
            ValidateTestsInstantiated();
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            OrderNumber = orderNumber;
            _dispatcher.Dispatch(new CertificateOrderNumberSetEvent(OrderNumber));
        }

        /// <summary>
        /// Parses the id into sample flag, codes and base id, dispatches the codes event and then
        /// the created event, and resolves the tests container last.
        /// </summary>
        internal EpCertificateModel(
            CertificateId certificateId,
            string serviceProvider,
            string certificateCode,
            IDomainModelResolver modelResolver,
            IDomainEventDispatcher domainDispatcher,
            IAnyEventDispatcher dispatcher,
            IModelValidator validator,
            ICertificateIdValidator certificateIdValidator,
            ITypeMapper mapper
        )
        {
            // The resolver and domain dispatcher are not stored; the domain dispatcher goes
            // unchecked to the resolver.
            if (certificateId == null) throw new ArgumentNullException(nameof(certificateId));
            var resolver = modelResolver ?? throw new ArgumentNullException(nameof(modelResolver));
            _certificateIdValidator = certificateIdValidator ?? throw new ArgumentNullException(nameof(certificateIdValidator));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            // A null or empty service provider is rejected before any event is dispatched.
            ServiceProvider = serviceProvider.RequireArgument(nameof(serviceProvider)).NotNullOrEmpty();
            IsSample = CheckForSample(certificateId);
            CertificateCodes = GetCodesFromId(certificateId);
            // Example: id "ABC123-EP-S" gives IsSample true, CertificateCodes EP and base
            // "ABC123-", since removing "EP" leaves "ABC123--S" and removing "-S" leaves
            // "ABC123-".
            CertificateIdBase = GetBaseId(certificateId);
            // OldCodes is empty because no codes existed before construction.
            _dispatcher.Dispatch(new CertificateCodesSetEvent
            {
                CertificateIdBase = CertificateIdBase,
                Codes = GetCodes(),
                OldCodes = new List<string>()
            });
            State = CertificateState.Initial;
            CertificateStages = CertificateStages.AsFound | CertificateStages.AsLeft;
            // Carries the full original id value, not the rebuilt ids.
            _dispatcher.Dispatch(new CertificateCreatedEvent
            {
                CertificateCodes = GetCodes(),
                IsSample = IsSample,
                ServiceProvider = ServiceProvider,
                CertificateId = certificateId.Value,
                State = State,
                CertificateStages = CertificateStages
            });

            resolver.ReleaseModel(Tests);

            // Passes this so the tests container is built against a model whose state, codes and
            // stages are already set; ValidateTestsFinished returns early while Tests is still
            // null.
            Tests = resolver.ResolveTestDetailsModel(this, domainDispatcher, _dispatcher);
        }

        /// <summary>
        /// Set certificate codes. Only one "flag" must be set in the input value.
        /// </summary>
        public void SetCertificateCode(CertificateCodes certificateCodes)
        {
            // An unchanged value returns before any check, so it neither throws nor dispatches,
            // even when the certificate is not Initial.
            if (CertificateCodes == certificateCodes) return;
            ValidateTestsFinished();
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            // Passes if any of EP, USP, JP, IP or CP is set, including values with several flags;
            // None or PHARMA alone is rejected.
            if (
                certificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.EP) ||
                certificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.USP) ||
                certificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.JP) ||
                certificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.IP) ||
                certificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.CP)
            )
            {
                // Captured before the assignment so the event reports both the previous and the
                // new code lists.
                var oldCodes = GetCodes();
                CertificateCodes = certificateCodes;
                _dispatcher.Dispatch(new CertificateCodesSetEvent
                {
                    CertificateIdBase = CertificateIdBase,
                    Codes = GetCodes(),
                    OldCodes = oldCodes
                });
            }
            else
                throw new DomainValidationException($"{certificateCodes} code is not valid for EP/USP/JPP/CP/IP certificates");
        }

        /// <summary>
        /// Finishes the certificate
        /// </summary>
        public void Finish()
        {
            // Requires every test of each enabled stage to be done; Cancel and Suspend skip this
            // check.
            ValidateTestsFinished();
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            // The validator receives the model with its target state while State is still Initial;
            // if validation throws, the state stays unchanged.
            _validator.Validate((this, CertificateState.Finished)).GetAwaiter().GetResult();
            State = CertificateState.Finished;
            // Example: base "ABC-", codes EP and USP, not a sample, gives events for "ABC-EP" and
            // "ABC-USP"; with no codes set no event is sent.
            foreach (var certificateId in GetCertificateIds())
                _dispatcher.Dispatch(new CertificateFinishedEvent { CertificateId = certificateId });
        }

        /// <summary>
        /// Cancels the certificate
        /// </summary>
        public void Cancel()
        {
            // Unlike Finish, unfinished tests do not block cancelling.
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            _validator.Validate((this, CertificateState.Canceled)).GetAwaiter().GetResult();
            State = CertificateState.Canceled;
            foreach (var certificateId in GetCertificateIds())
                _dispatcher.Dispatch(new CertificateCanceledEvent { CertificateId = certificateId });
        }

        /// <summary>
        /// Suspends the certificate
        /// </summary>
        public void Suspend()
        {
            // Unlike Finish, unfinished tests do not block suspending.
            if (State != CertificateState.Initial) throw new DomainModelException($"Certificate cannot be modified in {State} state");
            _validator.Validate((this, CertificateState.Suspended)).GetAwaiter().GetResult();
            State = CertificateState.Suspended;
            foreach (var certificateId in GetCertificateIds())
                _dispatcher.Dispatch(new CertificateSuspendedEvent { CertificateId = certificateId });
        }

        /// <summary>
        /// "-S-" is found anywhere after upper-casing; the "-S" ending is compared ignoring case,
        /// so "x-s-1" and "X-s" are both samples.
        /// </summary>
        private static bool CheckForSample(CertificateId certificateId)
        {
            return certificateId.Value.ToUpperInvariant().Contains("-S-") || certificateId.Value.EndsWith(SampleCertificatePostfix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Each code is OR-ed in when the id ends with it or with it plus "-S"; an id matching no
        /// code yields None, which makes GetCodes and GetCertificateIds empty.
        /// </summary>
        private static CertificateCodes GetCodesFromId(CertificateId certificateId)
        {
            var result = PRIRONOR.Certificates.EP.Domain.CertificateCodes.None;
            if (certificateId.Value.EndsWith(IntermediateCertificateCode, StringComparison.OrdinalIgnoreCase) || certificateId.Value.EndsWith(IntermediateCertificateCode + SampleCertificatePostfix, StringComparison.OrdinalIgnoreCase))
                result |= PRIRONOR.Certificates.EP.Domain.CertificateCodes.PHARMA;
            if (certificateId.Value.EndsWith(EuropeanCertificateCode, StringComparison.OrdinalIgnoreCase) || certificateId.Value.EndsWith(EuropeanCertificateCode + SampleCertificatePostfix, StringComparison.OrdinalIgnoreCase))
                result |= PRIRONOR.Certificates.EP.Domain.CertificateCodes.EP;
            if (certificateId.Value.EndsWith(UnitedStatesCertificateCode, StringComparison.OrdinalIgnoreCase) || certificateId.Value.EndsWith(UnitedStatesCertificateCode + SampleCertificatePostfix, StringComparison.OrdinalIgnoreCase))
                result |= PRIRONOR.Certificates.EP.Domain.CertificateCodes.USP;
            if (certificateId.Value.EndsWith(JapanCertificateCode, StringComparison.OrdinalIgnoreCase) || certificateId.Value.EndsWith(JapanCertificateCode + SampleCertificatePostfix, StringComparison.OrdinalIgnoreCase))
                result |= PRIRONOR.Certificates.EP.Domain.CertificateCodes.JP;
            if (certificateId.Value.EndsWith(IndiaCertificateCode, StringComparison.OrdinalIgnoreCase) || certificateId.Value.EndsWith(IndiaCertificateCode + SampleCertificatePostfix, StringComparison.OrdinalIgnoreCase))
                result |= PRIRONOR.Certificates.EP.Domain.CertificateCodes.IP;
            if (certificateId.Value.EndsWith(ChinaCertificateCode, StringComparison.OrdinalIgnoreCase) || certificateId.Value.EndsWith(ChinaCertificateCode + SampleCertificatePostfix, StringComparison.OrdinalIgnoreCase))
                result |= PRIRONOR.Certificates.EP.Domain.CertificateCodes.CP;
            return result;
        }

        
        /// <summary>
        /// Rebuilds one full id per code in GetCodes order, each checked through the certificate id
        /// validator; for a sample each id ends with "-S".
        /// </summary>
        public IReadOnlyCollection<CertificateId> GetCertificateIds()
        {
            var result = new List<CertificateId>();
            foreach (var code in GetCodes())
            {
                result.Add(
                    CertificateId.Create(
                        CertificateIdBase + code + (IsSample ? SampleCertificatePostfix : string.Empty), 
                        _certificateIdValidator
                    ).Value
                );
            }
            return result;
        }

        /// <summary>
        /// Each Replace removes every occurrence of the code anywhere in the id, ignoring case, not
        /// only a trailing one; codes are removed before "-S".
        /// </summary>
        private static string GetBaseId(CertificateId fullCertificateId) => fullCertificateId.Value
            .Replace(IntermediateCertificateCode, string.Empty, true)
            .Replace(EuropeanCertificateCode, string.Empty, true)
            .Replace(UnitedStatesCertificateCode, string.Empty, true)
            .Replace(JapanCertificateCode, string.Empty, true)
            .Replace(ChinaCertificateCode, string.Empty, true)
            .Replace(IndiaCertificateCode, string.Empty, true)
            .Replace(SampleCertificatePostfix, string.Empty, true);

        /// <summary>
        /// Uses the enum names as code strings, in the fixed order PHARMA, EP, USP, JP, IP, CP.
        /// </summary>
        public IReadOnlyCollection<string> GetCodes()
        {
            var result = new List<string>();
            if (CertificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.PHARMA)) result.Add(PRIRONOR.Certificates.EP.Domain.CertificateCodes.PHARMA.ToString());
            if (CertificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.EP)) result.Add(PRIRONOR.Certificates.EP.Domain.CertificateCodes.EP.ToString());
            if (CertificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.USP)) result.Add(PRIRONOR.Certificates.EP.Domain.CertificateCodes.USP.ToString());
            if (CertificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.JP)) result.Add(PRIRONOR.Certificates.EP.Domain.CertificateCodes.JP.ToString());
            if (CertificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.IP)) result.Add(PRIRONOR.Certificates.EP.Domain.CertificateCodes.IP.ToString());
            if (CertificateCodes.HasFlag(PRIRONOR.Certificates.EP.Domain.CertificateCodes.CP)) result.Add(PRIRONOR.Certificates.EP.Domain.CertificateCodes.CP.ToString());
            return result;
        }

        /// <summary>
        /// CallerMemberName supplies the caller's name, so a call from SetDevice reports "Cannot
        /// SetDevice after tests has been instantiated".
        /// </summary>
        private void ValidateTestsInstantiated([CallerMemberName] string actionName = null)
        {
            if (Tests?.AsFound?.AnyTestInstantiated == true || Tests?.AsLeft?.AnyTestInstantiated == true)
                throw new DomainValidationException($"Cannot {actionName} after tests has been instantiated");
        }

        /// <summary>
        /// A missing stage part compares as null, not false, so it passes; the check applies only
        /// to stages set in CertificateStages.
        /// </summary>
        private void ValidateTestsFinished([CallerMemberName] string actionName = null)
        {
            if (Tests == null) return;
            if ((CertificateStages.HasFlag(CertificateStages.AsFound) && Tests.AsFound?.AllTestsDone() == false) ||
                (CertificateStages.HasFlag(CertificateStages.AsLeft) && Tests.AsLeft?.AllTestsDone() == false))
                throw new DomainValidationException($"Cannot {actionName} before all tests are finished");
        }

        /// <summary>
        /// Certificate ID validator reference
        /// </summary>
        private readonly ICertificateIdValidator _certificateIdValidator;

        /// <summary>
        /// Event dispatcher
        /// </summary>
        private readonly IAnyEventDispatcher _dispatcher;

        /// <summary>
        /// Called synchronously by every setter and handler; its exceptions propagate unchanged to
        /// the caller.
        /// </summary>
        private readonly IModelValidator _validator;
        /// <summary>
        /// Converts child models into the events dispatched for them.
        /// </summary>
        private readonly ITypeMapper _mapper;
    }
}
