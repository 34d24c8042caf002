using Castle.Windsor;
using MT.CastleWindsor.Extensions;
using NorreRo.FLV.Processes;
using NorreRo.FLV.Services;

// ReSharper disable once CheckNamespace
namespace NorreRo.FLV.Installers.Services.PointsProviders
{
    /// <summary>
    /// List of <see cref="IIncreasingDecreasingPointsProvider"></see> identifiers declared
    /// here should be used on register calls (through fluent API <see cref="MtWindsorContainerExtensions.DefineService(IWindsorContainer, string)"/>
    /// or any other method of <see cref="IWindsorContainer"/> interface; overload accepting <see cref="IDependencyService.Name"/>), AND
    /// to construct instance through <see cref="IIocServiceProvider"/> so that <see cref="MultiplePointProviders"/> won't use
    /// single provider as a default instance.
    /// </summary>
    public static class PointsProviders
    {

        /// <summary>
        /// Condition: pt W1 = y, success in PtLim1 = true 
        /// </summary>
        public const string EoiExtra1kgPointProvider = "EOI-Extra1kgPoint";

        /// <summary>
        /// Substitutions points providers - collection of 4 points, see point points comments.
        /// Condition: use of substitution load based on Max weights.
        /// </summary>
        public const string EoiSubstitutionPointsProvider = "EOI-SubstitutionPoints";



        /// <summary>
        /// Condition: pt ≥ 0,8Max.
        /// </summary>
        public const string EoiSubstitution80PercentsCapacityPointsProvider = "EOI-80PercentsCapacitySubstitutionPoints";
    }
}
