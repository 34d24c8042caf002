/*
 * Turns a validated equipment entity result into an EquipmentValue tagged with the descriptor for
 * its kind of equipment. Each public WithDescriptor overload picks a fixed descriptor, or one of
 * two for the multimeter, and hands it to the private ToValue, which does the conversion.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Extensions
{
	public static class EquipmentValueExtensions
	{
		/// <summary>
		/// Converts equipment result entity to EquipmentValue
		/// </summary>
		private static Result<EquipmentValue, IValidationState> ToValue<TEquipment>(this Result<TEquipment, IValidationState> self, EquipmentDescriptor descriptor)
			where TEquipment : EquipmentEntity
		{
			// Bind calls EquipmentValue.Create only when self is a success; a failed result keeps
			// its IValidationState and is passed on without a value being created.
			return self.Bind(eq => EquipmentValue.Create(descriptor, eq));
		}

		public static Result<EquipmentValue, IValidationState> WithDescriptor(this Result<MicrometerEntity, IValidationState> self)
		{
			return self.ToValue(EquipmentDescriptor.Micrometer);
		}

		public static Result<EquipmentValue, IValidationState> WithDescriptor(this Result<DigitalMultimeterEntity, IValidationState> self, bool isCoulometric = false)
		{
			// For example, WithDescriptor(true) on a multimeter result uses
			// DSensCoulometerBoardDigitalMultimeter, while the default false uses
			// DSensDigitalMultimeter.
			var descriptor = isCoulometric
				? EquipmentDescriptor.DSensCoulometerBoardDigitalMultimeter
				: EquipmentDescriptor.DSensDigitalMultimeter;

			return self.ToValue(descriptor);

		}

		public static Result<EquipmentValue, IValidationState> WithDescriptor(this Result<ResistorBoxEntity, IValidationState> self)
		{
			return self.ToValue(EquipmentDescriptor.ResistorBox);
		}

		public static Result<EquipmentValue, IValidationState> WithDescriptor(this Result<GeneratorInterfaceTesterEntity, IValidationState> self)
		{
			return self.ToValue(EquipmentDescriptor.GeneratorInterfaceTester);
		}
	}
}
