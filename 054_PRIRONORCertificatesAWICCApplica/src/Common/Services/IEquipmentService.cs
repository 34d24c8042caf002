/*
 * Lists allowed equipment. Equipment types come back asynchronously, filtered by a caller-supplied
 * predicate, and all allowed equipment comes back as DTOs. Each result is wrapped in a Result that
 * may carry a validation state.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Services
{
	public interface IEquipmentService
	{
		Task<Result<ReadOnlyCollection<EquipmentType>, IValidationState>> GetAllAllowedEquipmentTypes(Func<EquipmentType, bool> func);
		Result<ReadOnlyCollection<EquipmentDto>, IValidationState> GetAllAllowedEquipment();
	}
}
