/*
 * Holds the manufacturer, model and type text of the load cell component. Every setter, including
 * the ones the constructor runs, requires a non-empty value of at most 25 characters, so a built
 * instance never holds a null or overlong value.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using System;

#nullable enable

namespace PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents
{
	public class LoadcellElectricalComponents
	{
		// info
		private string _manufacturer;
		private string _model;
		private string _type;

		public LoadcellElectricalComponents(string manufacturer, string model, string type)
		{
			Manufacturer = manufacturer;
			Model = model;
			Type = type;
		}

		public string Manufacturer
		{
			get => _manufacturer;
			set => _manufacturer = value.RequireArgument(nameof(Manufacturer)).NotNullOrEmpty().NotLongerThan(25);
		}

		public string Model
		{
			get => _model;
			set => _model = value.RequireArgument(nameof(Model)).NotNullOrEmpty().NotLongerThan(25);
		}

		public string Type
		{
			get => _type;
			set => _type = value.RequireArgument(nameof(Type)).NotNullOrEmpty().NotLongerThan(25);
		}
	}
}
