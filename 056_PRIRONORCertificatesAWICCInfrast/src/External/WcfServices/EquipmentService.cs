/*
 * Loads all equipment from the ARM service, filters it by equipment type with a caller-supplied
 * predicate, and caches the mapped list in the instance. GetAllAllowedEquipmentTypes fills the
 * cache on its first call and returns the distinct types. GetAllAllowedEquipment only returns
 * whatever is cached, so it must be called after the types have been loaded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.WcfServices
{
    /// <summary>
    /// Equipment service
    /// </summary>
    internal class EquipmentService : IEquipmentService
    {
        private readonly IArmService _armService;
        private readonly ITypeMapper<IEnumerable<Equipment>, IEnumerable<EquipmentDto>> _mapper;
        /// <summary>
        /// Null until the first GetAllAllowedEquipmentTypes call loads it. After that it is reused
        /// for the life of the instance.
        /// </summary>
        private ReadOnlyCollection<EquipmentDto> _availiableEquipment;

        /// <inheritdoc/>
        public EquipmentService(IArmService armService, ITypeMapper<IEnumerable<Equipment>, IEnumerable<EquipmentDto>> typeMapper)
        {
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _mapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        /// <inheritdoc/>
        public async Task<Result<ReadOnlyCollection<EquipmentType>, IValidationState>> GetAllAllowedEquipmentTypes(Func<EquipmentType, bool> func)
        {
            // CheckIf makes the service call only while the cache is null. Later calls skip it and
            // ignore their func argument, so the filter from the first call stays in force.
            return await ValidationStateBuilder.Pure()
                    .CheckIf(
                        _ => _availiableEquipment == null,
                        _ => _armService.GetAllEquipmentAsync()
                            .PureAsync()
                            .Tap(eqList =>
                            {
                                // Where is lazy, so the predicate and ParseEquipmentType run only
                                // when the mapper or ToReadOnlyCollection enumerates the list. An
                                // undefined type id throws an exception, which aborts the load and
                                // leaves the cache null.
                                _availiableEquipment = _mapper.Map(eqList.Where(x => func(ParseEquipmentType((int)x.EquipmentType.Id)))).ToReadOnlyCollection();
                            }))
                    .Map(x => _availiableEquipment.GroupBy(c => c.Type).Select(d => d.First().Type).ToReadOnlyCollection()).ConfigureAwait(false);
        }

        private static EquipmentType ParseEquipmentType(int id)
        {
            // Enum.IsDefined checks for an exact declared value, so ids outside the enum's
            // declared members are rejected instead of being cast.
            if (!Enum.IsDefined(typeof(EquipmentType), id))
            {
                throw new ArgumentException($"id is not in range of available equipment types");
            }

            return (EquipmentType)id;
        }

        /// <inheritdoc/>
        public Result<ReadOnlyCollection<EquipmentDto>, IValidationState> GetAllAllowedEquipment()
        {
            // Returns the cached field as it stands, which is null before any
            // GetAllAllowedEquipmentTypes call has filled it.
            return ValidationStateBuilder.Pure(_availiableEquipment);
        }
    }
}
