/*
 * A registry that maps the core interfaces to their implementations on whatever IContainer it is
 * handed. It covers unit conversions for weight, resistance, temperature and length. It then
 * covers the certificate counter, tolerance, weight-set, equipment, technician, utility and
 * date-format services.
 */
namespace NorreRo.Core.Installers
{
	using PRIRONOR.Certificates.Common.IoC;
	using PRIRONOR.Certificates.Common.Processes;
	using PRIRONOR.Certificates.Common.Utils;
	using NorreRo.Core.Common;
	using NorreRo.Core.Processes;
	using NorreRo.Core.Processes.Implementations;

	/// <summary>
	/// Container registry class for IoC container
	/// </summary>
	public class CoreRegistry : IRegistry
	{
        /// <summary>
        /// Registers the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
		public void Register(IContainer container)
		{
            // From Common
			container.Register<IWeightUnitConversion, WeightUnitConversion>();
			container.Register<IElectricalResistanceConversion, ElectricalResistanceConversion>();
			container.Register<ITemperatureUnitConversion, TemperatureUnitConversion>();
            container.Register<ILengthUnitConversion, LengthUnitConversion>();

			// Every call leaves isSingleton at its default of false, so each mapping is requested
			// as non-singleton.
			container.Register<ICertificateCounterAccess, CertificateCounterAccess>();
			container.Register<INominalUomProcess, NominalUomProcess>();
			container.Register<ITemperatureCoefficientsProcess, TemperatureCoefficientsProcess>();
			container.Register<IVerificationAllowedWeightSetProcess, VerificationAllowedWeightSetProcess>();
			container.Register<IVerificationTolerancesProcess, VerificationTolerancesProcess>();
			container.Register<IStandardDeviationTolerancesProcess, StandardDeviationTolerancesProcess>();
			container.Register<IWeightSetDefaultsProcess, WeightSetDefaultsProcess>();
			container.Register<IEquipmentAttributesProcess, EquipmentAttributesProcess>();
			// The core installer also registers ITechnicianInfo as a Windsor singleton. Through
			// ContainerProxy, the Windsor side of this call is skipped when that implementation
			// name already exists.
			container.Register<ITechnicianInfo, TechnicianInfo>();
			container.Register<IDsmUtilitiesWrapper, DsmUtilitiesWrapper>();
			container.Register<IDateTimeFormatProvider, FSMDateTimeFormatProvider>();
		}
	}
}
