/*
 * Maps each supported scale type to the platter picture and the number of platter points shown for
 * it. The constructor builds the whole table once and GetConfigurationData only reads it, so each
 * instance holds a fixed lookup that callers query by scale type.
 */
using PRIRONOR.Certificates.FLV.Models;
using System.Collections.Generic;

namespace NorreRo.FLV.ViewModels.Tests.EccentricityNonTruckAOZ
{
    public class PlatterImageConfiguration : IPlatterImageConfiguration
    {

        /// <summary>
        /// Fills the table before any lookup can run; GetConfigurationData depends on this having
        /// happened.
        /// </summary>
        public PlatterImageConfiguration()
        {
            InitializeConfigurationList();
        }

        /// <summary>
        /// Indexes the dictionary directly, so a scale type with no entry below throws
        /// KeyNotFoundException rather than returning null. The same data object comes back on
        /// every call, so changing its properties changes what later lookups see.
        /// </summary>
        public PlatterImageConfigurationData GetConfigurationData(ScaleType scaleType)
        {
            return ConfigurationList[scaleType];
        }

        /// <summary>
        /// Keyed by ScaleType and written only by InitializeConfigurationList.
        /// </summary>
        private Dictionary<ScaleType, PlatterImageConfigurationData> ConfigurationList { get; set; }

        private void InitializeConfigurationList()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each scale type may
            // appear only once in the list below.
            ConfigurationList = new Dictionary<ScaleType, PlatterImageConfigurationData>();

            ConfigurationList.Add(ScaleType.ForkliftCustom, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 2,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/ForkliftPallet",
            });

            // Axle gets zero points and no image, so its PlatterImageMainUri stays null and code
            // reading it must handle that case.
            ConfigurationList.Add(ScaleType.Axle, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 0,
            });
            ConfigurationList.Add(ScaleType.Cat5, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 3,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/Triangle",
            });

            // Cat6 and Hydraulic share the Rail image. Other pairs below also reuse one image,
            // such as Forklift and Rectangle4x6 with 6Points, and Round with Triangle, the same as
            // Cat5.
            ConfigurationList.Add(ScaleType.Cat6, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 3,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/Rail",
            });
            ConfigurationList.Add(ScaleType.Hydraulic, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 3,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/Rail",
            });
            ConfigurationList.Add(ScaleType.Forklift, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 6,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/6Points",
            });

            // For the Rectangle entries, the point count matches the image name rather than the
            // dimensions in the type name. For example, Rectangle10x14 uses 12 points with the
            // 12Points image.
            ConfigurationList.Add(ScaleType.Rectangle10x10, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 10,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/10Points",
            });

            ConfigurationList.Add(ScaleType.Rectangle10x14, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 12,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/12Points",
            });

            ConfigurationList.Add(ScaleType.Rectangle10x16, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 14,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/14Points",
            });

            ConfigurationList.Add(ScaleType.Rectangle3x4, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 4,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/4Points",
            });

            ConfigurationList.Add(ScaleType.Rectangle4x6, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 6,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/6Points",
            });
            ConfigurationList.Add(ScaleType.Rectangle5x8, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 8,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/8Points",
            });
            ConfigurationList.Add(ScaleType.Round, new PlatterImageConfigurationData
            {
                NumberOfPlatterPoints = 3,
                PlatterImageMainUri = "/NorreRo.FLV;component/Resources/Images/Triangle",
            });

        }
    }

    /// <summary>
    /// Settable data holder, with one instance per scale type in the table above.
    /// </summary>
    public class PlatterImageConfigurationData
    {
        /// <summary>
        /// No entry in this table sets it, so it is null for every scale type unless a caller
        /// assigns it.
        /// </summary>
        public string WeightAppliedMessage { get; set; }

        /// <summary>
        /// Pack URI relative to the NorreRo.FLV assembly resources, written without a file
        /// extension.
        /// </summary>
        public string PlatterImageMainUri { get; set; }

        /// <summary>
        /// Zero for Axle; every other entry in this table uses a value from 2 to 14.
        /// </summary>
        public int NumberOfPlatterPoints { get; set; }
    }

}
