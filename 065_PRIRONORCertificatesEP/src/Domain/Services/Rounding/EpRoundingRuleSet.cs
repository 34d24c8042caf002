namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding
{
    using Castle.Windsor;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.EP.Domain.Linearity.Setup.Impl;
    using PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules;
    using PRIRONOR.Certificates.EP.Repositories;
    using PRIRONOR.Certificates.Shared.Domain.Services;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
    using PRIRONOR.Certificates.Shared.Types;

    /// <summary>
    /// Represents a set of rules that to be used when weighting using EP
    /// </summary>
    public class EpRoundingRuleSet : RoundingRuleSet
    {
        /// <summary>
        /// Eccentricity test default test load for lower than 10
        /// </summary>
        public const string EccentricityDefaultTestLoadForLower10Rule = "ECCENTRICITY-DefaultTestLoadLower10";

        /// <summary>
        /// Eccentricity test default test load for greater than or equal to 10
        /// </summary>
        public const string EccentricityDefaultTestLoadForGreaterEqual10Rule = "ECCENTRICITY-DefaultTestLoadGreaterEqual10";

        /// <summary>
        /// Eccentricity test load indications
        /// </summary>
        public const string EccentricityIndicationsRule = "ECCENTRICITY-Indications";

        /// <summary>
        /// String for rule EcccentricityMaxDeviationRule
        /// </summary>
        public const string EccentricityMaxDeviationRule = "ECCENTRICITY-MaxDeviation";

        /// <summary>
        /// Eccentricity tolerance
        /// </summary>
        public const string EccentricityToleranceRule = "ECCENTRICITY-Tolerance";

        /// <summary>
        /// Eccentricity Indication Deviation rule
        /// </summary>
        public const string EccentricityIndicationDeviationRule = "ECCENTRICITY-IndicationDeviation";

        /// <summary>
        /// Linearity indications
        /// </summary>
        public const string LinearityIndicationsRule = "LINEARITY-Indications";

        /// <summary>
        /// Linearity deviation and tolerance
        /// </summary>
        public const string LinearityDeviationAndToleranceRule = "LINEARITY-DeviationAndTolerance";

        /// <summary>
        /// Repeatability indications
        /// </summary>
        public const string RepeatabilityIndicationsRule = "REPEATABILITY-Indications";

        /// <summary>
        /// Cmv rounding rule in grams
        /// </summary>
        public const string CmvRoundingRule = "GENERAL-CMV";

        /// <summary>
        /// Minimum weight rounding rule in grams
        /// </summary>
        public const string MinimumWeightRule = "GENERAL-MinimumWeight";

        /// <summary>
        /// Smallest nettweight rounding rule in grams
        /// </summary>
        public const string SmallestNetWeightRule = "GENERAL-SmallestNetWeight";

        /// <summary>
        /// Test load
        /// </summary>
        public const string TestLoadRule = "GENERAL-TestLoad";

        /// <summary>
        /// Eccentricity test load.
        /// </summary>
        public const string EccentricityTestLoadRule = "ECCENTRICITY-TestLoad";

        /// <summary>
        /// Linearity test load.
        /// </summary>
        public const string LinearityTestLoadRule = "LINEARITY-TestLoad";

        /// <summary>
        /// Tare
        /// </summary>
        public const string TareRule = "GENERAL-Tare";

        /// <summary>
        /// Round to precision rule
        /// </summary>
        public const string RoundToPrecisionRule = "GENERAL-Precision";

        /// <summary>
        /// Round to readability rule
        /// </summary>
        public const string RoundToReadabilityRule = "GENERAL-Readability";

        /// <summary>
        /// Device maximum capacity rule
        /// </summary>
        public const string DeviceMaxCapacityRule = "GENERAL-DeviceMaxCapacity";

        /// <summary>
        ///  Above device maximum capacity rule
        /// </summary>
        public const string AboveDeviceMaxCapacityRule = "GENERAL-105%DeviceMaxCapacity";

        /// <summary>
        /// Initializes a new instance of the <see cref="EpRoundingRuleSet"/> class.
        /// </summary>
        /// <param name="dependencyProvider">Indecies dependency provider.</param>
        public EpRoundingRuleSet(IDependencyProvider dependencyProvider)
            : base(dependencyProvider)
        {
            // Each rule is registered under one of the keys declared above, and callers look rules
            // up by key, so renaming a constant's value breaks every lookup that uses the old
            // string. All rules except the tolerance rule read device data through the resolved
            // IDeviceInfoProvider; the test load rules also need unit conversion, and the
            // eccentricity and linearity test load rules also need the device repository for their
            // minimum.
            this.RegisterRule(new RoundToPrecisionRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), RoundToPrecisionRule);
            this.RegisterRule(new RoundToReadabilityRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), RoundToReadabilityRule);
            this.RegisterRule(new LinearityDeviationAndToleranceRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), LinearityDeviationAndToleranceRule);
            // The two default eccentricity test load rules both derive from the test load rule, so
            // after their own pre-rounding they go through the same capacity, minimum and unit
            // handling as the general test load rule.
            this.RegisterRule(new EccDefaultTestLoadLower10(this.DependencyProvider.Resolve<IDeviceInfoProvider>(), this.DependencyProvider.Resolve<IWeightUnitConversion>()), EccentricityDefaultTestLoadForLower10Rule);
            this.RegisterRule(new EccDefaultTestLoadGreaterEqual10(this.DependencyProvider.Resolve<IDeviceInfoProvider>(), this.DependencyProvider.Resolve<IWeightUnitConversion>()), EccentricityDefaultTestLoadForGreaterEqual10Rule);
            this.RegisterRule(new CMVRoundingRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), CmvRoundingRule);
            this.RegisterRule(new MinimumWeightRoundingRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), MinimumWeightRule);
            this.RegisterRule(new SmallestNetWeightRoundingRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), SmallestNetWeightRule);
            this.RegisterRule(new TestLoadRoundingRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>(), this.DependencyProvider.Resolve<IWeightUnitConversion>()), TestLoadRule);
            // The eccentricity and linearity test load rules differ from the general test load
            // rule only in their minimum, which is taken from the device model in the repository
            // rather than from the provider.
            this.RegisterRule(new EccTestLoadRoundingRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>(), this.DependencyProvider.Resolve<IWeightUnitConversion>(), this.DependencyProvider.Resolve<IWeighingDeviceRepository>()), EccentricityTestLoadRule);
            this.RegisterRule(new LinearityTestLoadRoundingRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>(), this.DependencyProvider.Resolve<IWeightUnitConversion>(), this.DependencyProvider.Resolve<IWeighingDeviceRepository>()), LinearityTestLoadRule);
            this.RegisterRule(new TareRoundingRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>(), this.DependencyProvider.Resolve<IWeightUnitConversion>()), TareRule);
            this.RegisterRule(new RepeatabilityIndicationsRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), RepeatabilityIndicationsRule);
            this.RegisterRule(new EccentricityIndicationsRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), EccentricityIndicationsRule);
            this.RegisterRule(new LinearityIndicationRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), LinearityIndicationsRule);
            this.RegisterRule(new DeviceMaxCapacityRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), DeviceMaxCapacityRule);
            this.RegisterRule(new AboveDeviceMaxCapacityRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), AboveDeviceMaxCapacityRule);
            this.RegisterRule(new EccentricityMaxDeviationRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), EccentricityMaxDeviationRule);
            // This rule reads no device data, so it gets no dependencies; its precision comes
            // entirely from the numeric passed in with the value.
            this.RegisterRule(new EccentricityToleranceRoundingRule(), EccentricityToleranceRule);
            this.RegisterRule(new EccentricityIndicationDeviationRule(this.DependencyProvider.Resolve<IDeviceInfoProvider>()), EccentricityIndicationDeviationRule);
        }
    }
}
