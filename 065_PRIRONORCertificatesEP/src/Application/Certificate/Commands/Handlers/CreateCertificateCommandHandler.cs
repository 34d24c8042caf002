/*
 * Builds a new EP certificate model from a create command and adds it to the certificate
 * repository. Handle loads the device's last specification data and resolves a model wired to two
 * new event dispatchers. It then sets the order number, memo, mapped device with terminal and
 * display mode, and the customer with contact details; each spec-driven step is skipped when the
 * spec data or that part of it is missing. The model is added to the repository first, and only
 * then does SetWeightSets pick weight sets and the performed tests get selected, both on the same
 * instance that was added.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.CustomerData;
using PRIRONOR.Certificates.EP.Domain.Factories;
using PRIRONOR.Certificates.EP.Domain.Services;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.EP.Models.Mapping;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.Certificate.Commands.Handlers
{
    public class CreateCertificateCommandHandler : IRequestHandler<NorreRo.Engine.Application.Commands.CreateCertificateCommand, Result<Unit, IValidationState>>
    {
        private readonly ICustomerFactory _customerFactory;
        private readonly IEntityRepository<EpCertificateModel> _certificateRepository;
        private readonly IDomainEventDispatcherFactory _domainEventDispatcherFactory;
        private readonly ITypeMapper _typeMapper;
        private readonly IAnyEventDispatcherFactory _anyEventDispatcherFactory;
        private readonly IDomainModelResolver _certificateModelResolver;
        private readonly ICertificateIdFactory _certificateIdFactory;
        private readonly ISpecDataRepository<Models.Specification.EpSpecData> _specDataRepository;
        private readonly IEquipmentProvider<WeightSetEntity> _weightSetProvider;
        private readonly IArmService _armService;

        public CreateCertificateCommandHandler(
            ITypeMapper typeMapper,
            ICustomerFactory customerFactory,
            IEntityRepository<EpCertificateModel> certificateRepository,
            IDomainEventDispatcherFactory domainEventDispatcherFactory,
            IAnyEventDispatcherFactory anyEventDispatcherFactory,
            IDomainModelResolver certificateModelResolver,
            ICertificateIdFactory certificateIdFactory,
            ISpecDataRepository<Models.Specification.EpSpecData> specDataRepository,
            IEquipmentProvider<WeightSetEntity> weightSetProvider,
            IArmService armService)
        {
            _typeMapper = typeMapper;
            _customerFactory = customerFactory;
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
            _domainEventDispatcherFactory = domainEventDispatcherFactory ?? throw new ArgumentNullException(nameof(domainEventDispatcherFactory));
            _anyEventDispatcherFactory = anyEventDispatcherFactory ?? throw new ArgumentNullException(nameof(anyEventDispatcherFactory));
            _certificateModelResolver = certificateModelResolver ?? throw new ArgumentNullException(nameof(certificateModelResolver));
            _certificateIdFactory = certificateIdFactory ?? throw new ArgumentNullException(nameof(certificateIdFactory));
            _specDataRepository = specDataRepository ?? throw new ArgumentNullException(nameof(specDataRepository));
            _weightSetProvider = weightSetProvider ?? throw new ArgumentNullException(nameof(weightSetProvider));
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
        }

        public async Task<Result<Unit, IValidationState>> Handle(NorreRo.Engine.Application.Commands.CreateCertificateCommand request, CancellationToken cancellationToken)
        {
            // Only the request and its CreateCertificateData are checked here; ArmDevice and
            // CertificateId are covered by the rules of SetCustomerContactCommandCommandValidator
            // on this same command type.
            if (request?.CreateCertificateData == null)
                throw new ArgumentNullException(nameof(request));

            // Spec data can be null (for example, a device with no earlier certificate), so every
            // later read goes through ?. or an explicit null check.
            var specData = await _specDataRepository.LoadLastSpecificationData((int)request.CreateCertificateData.ArmDevice.Id, request.CreateCertificateData.CertificateCode, cancellationToken).ConfigureAwait(false);

            var anyEventDispatcher = _anyEventDispatcherFactory.CreateEventDispatcher();
            var eventDispatcher = _domainEventDispatcherFactory.CreateEventDispatcher();
            // The id is built by the id factory from the raw CertificateId, and the two
            // dispatchers created just above are passed into the resolved model.
            var model = _certificateModelResolver.ResolveCertificateModel(_certificateIdFactory.CreateCertificateId(request.CreateCertificateData.CertificateId).Value, request.CreateCertificateData.ServiceProvider,
                request.CreateCertificateData.CertificateCode, eventDispatcher, anyEventDispatcher);

            model.SetOrderNumber(request.CreateCertificateData.ServiceOrder);

            // A null or empty memo leaves the model's memo untouched rather than clearing it.
            if (!string.IsNullOrEmpty(specData?.Memo))
                model.SetMemo(specData.Memo);

            var device = _typeMapper.Map<PRIRONOR.Certificates.Common.ArmService.Device, WeighingDeviceModel>(request.CreateCertificateData.ArmDevice);
            if (specData?.TerminalDetails != null)
                device.SetTerminal(new TerminalDataModel(specData.TerminalDetails.AssetNo, specData.TerminalDetails.Model, specData.TerminalDetails.SerialNo));

            // Every range of the mapped device is locked before the device is handed to the model.
            foreach (var range in device.Ranges)
                range.Lock();

            model.SetDevice(device);

            if (specData?.TestDisplayMode != null)
            {
                // The spec's display mode goes through FromDisplayModeSpec and a cast to the
                // domain DeviceDisplayMode, and HighResValue is wrapped by Numeric.Create.
                model.Tests.DisplayMode.ChangeDisplayMode((PRIRONOR.Certificates.Shared.Domain.WeighingDeviceData.DeviceDisplayMode)specData.TestDisplayMode.DisplayMode.FromDisplayModeSpec(), Numeric.Create(specData.TestDisplayMode.HighResValue));
            }

            var customerData = _customerFactory.Create(request.CreateCertificateData.ArmDevice);


            // The assignment contact text is parsed only when it is not blank; otherwise
            // assignmentCustomerData is null and the ?. reads below yield null.
            var assignmentCustomerData = string.IsNullOrWhiteSpace(request.CreateCertificateData.AssignmentContactData)
                ? null
                : await _armService.ParseAssignmentContactDataAsync(request.CreateCertificateData.AssignmentContactData)
                    .ConfigureAwait(false);

            // For each field separately, a value from the customer's ProposedChange wins and the
            // parsed assignment data fills in only where it is null. For example, with no
            // ProposedChange and assignment data holding only an email, the result is name null,
            // email set and phone null.
            var contactName = request.CreateCertificateData.ArmDevice.Customer.ProposedChange?.Contact ?? assignmentCustomerData?.Name;
            var contactEmail = request.CreateCertificateData.ArmDevice.Customer.ProposedChange?.Email ?? assignmentCustomerData?.Email;
            var contactPhone = request.CreateCertificateData.ArmDevice.Customer.ProposedChange?.Phone ?? assignmentCustomerData?.Phone;

            // True only when name, email and phone are all null or empty after the merge above.
            var isNullOrEmpty = string.IsNullOrEmpty(contactName) && string.IsNullOrEmpty(contactEmail) && string.IsNullOrEmpty(contactPhone);

            // The spec data's saved contact is used as a whole only when all three merged fields
            // are empty. In the example above, the email alone counts, so the result is (null,
            // email, null) and the spec contact is ignored.
            customerData.CustomerContact = new CustomerContactModel(isNullOrEmpty ? specData?.CustomerContact?.Name : contactName, isNullOrEmpty ? specData?.CustomerContact?.Email : contactEmail,
                    isNullOrEmpty ? specData?.CustomerContact?.Phone : contactPhone);

            model.SetCustomer(customerData);

            await _certificateRepository.AddToRepository(model, cancellationToken).ConfigureAwait(false);
            // Weight sets are chosen after the model is in the repository; spec data may be null,
            // and SetWeightSets handles that itself.
            await SetWeightSets(model, specData, cancellationToken).ConfigureAwait(true);

            // Tests are selected only when spec data exists and records something other than None;
            // otherwise the model keeps whatever selection it started with.
            if (specData != null && specData.TestsPerformed != Models.Specification.TestTypesSpec.None)
                model.Tests.ChangeSelectedTests(specData.TestsPerformed.ToTestTypes());

            // ArgumentNullException is the only error this method raises itself; the return value
            // comes from ValidationStateBuilder.Pure().
            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Does nothing unless the spec lists at least one weight set. Otherwise it loads all
        /// WeightSet equipment once, keys it by Id.Value, and maps each listed EquipNo to its first
        /// match in the spec's order. Entries with no match are dropped, so if the spec lists two
        /// sets and only one still exists, only that one is selected.
        /// </summary>
        private async Task SetWeightSets(EpCertificateModel model, PRIRONOR.Certificates.EP.Models.Specification.EpSpecData specData, CancellationToken cancellationToken)
        {
            if (specData?.SelectedWeightSets?.Any() == true)
            {
                var allWeightSetsLookup = (await _weightSetProvider.GetEquipment(cancellationToken, PRIRONOR.Certificates.Common.Models.EquipmentType.WeightSet).ConfigureAwait(true))
                    .ToLookup(x => x.Id.Value);

                var selectedWeightSets = specData.SelectedWeightSets.Select(x => allWeightSetsLookup[x.EquipNo].FirstOrDefault()).Where(x => x != null);

                await model.Tests.AvailableWeightSets.SetSelectedWeightSets(selectedWeightSets, cancellationToken: cancellationToken).ConfigureAwait(true);
            }
        }
    }
}
