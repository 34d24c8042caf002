using AutoMapper;

using PRIRONOR.Certificates.FLV.Specification;

using System.Collections.Generic;
using System.Reflection;

namespace PRIRONOR.Certificates.FLV.Models.Mapping
{
    /// <summary>
    /// Converts between certificate models and specification data through a mapper of its own (AutoMapper 8's
    /// static mapper can be initialized once per process, and other screens set it up for themselves).
    /// </summary>
    internal static class SpecDataMappingExtensions
    {
        private static readonly IMapper Mapper;

        #region Static Constructor

        /// <summary>
        /// Runs once before first use and loads every Profile in this assembly, including
        /// SpecDataProfile.
        /// </summary>
        static SpecDataMappingExtensions()
        {
            Mapper = new MapperConfiguration(config =>
            {
                // .NET 7+ gives Enumerable private generic helpers that AutoMapper 8 would close over
                // any element type and fail on: only the public extension methods are mapped from.
                ((List<MethodInfo>)((AutoMapper.Configuration.IProfileConfiguration)config).SourceExtensionMethods).RemoveAll(m => !m.IsPublic);
                config.AddProfiles(new[] { Assembly.GetExecutingAssembly() });
            }).CreateMapper();
        }

        #endregion Static Constructor

        #region Public Methods

        /// <summary>
        /// Maps into the existing Device and certificate objects, so only mapped members change; a
        /// null spec section leaves its target untouched.
        /// </summary>
        public static void MapCertificateData(this FLVSpecificationData specData, FLVCertificate certificate)
        {
            if (specData.DeviceSpec != null) Mapper.Map<FLVDeviceSpec, FLVDevice>(specData.DeviceSpec, certificate.Device);
            // Runs after the device spec, so members shared by both specs take the module spec's
            // values.
            if (specData.ModulesSpec != null) Mapper.Map<FLVModulesSpec, FLVDevice>(specData.ModulesSpec, certificate.Device);
            if (specData.PeripheralsSpec != null) Mapper.Map<FLVPeripheralsSpec, FLVCertificate>(specData.PeripheralsSpec, certificate);
        }

        /// <summary>
        /// Overwrites all three spec sections with new objects mapped from the certificate.
        /// </summary>
        public static void MapSpecData(this FLVCertificate certificate, FLVSpecificationData specData)
        {
            specData.DeviceSpec = Mapper.Map<FLVDevice, FLVDeviceSpec>(certificate.Device);
            specData.ModulesSpec = Mapper.Map<FLVDevice, FLVModulesSpec>(certificate.Device);
            specData.PeripheralsSpec = Mapper.Map<FLVCertificate, FLVPeripheralsSpec>(certificate);
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Each map is registered both ways through ReverseMap, so both mapping directions resolve.
    /// </summary>
    public class SpecDataProfile: Profile
    {
        public SpecDataProfile()
        {
            CreateMap<FLVDevice, FLVDeviceSpec>().ReverseMap();
            CreateMap<FLVDevice, FLVModulesSpec>().ReverseMap();
            CreateMap<Module, FLVModuleSpec>().ReverseMap();
            CreateMap<FLVCertificate, FLVPeripheralsSpec>().ReverseMap();
            CreateMap<Peripheral, FLVPeripheralSpec>().ReverseMap();
        }
    }
}
