using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates that compiler support for a particular feature is required for the location where this attribute is applied.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
    internal sealed class CompilerFeatureRequiredAttribute : Attribute
    {
        /// <summary>
        /// The compiler emits and compares these feature strings. Each value must equal its name,
        /// which nameof ensures.
        /// </summary>
        public const string RefStructs = nameof(RefStructs);
        public const string RequiredMembers = nameof(RequiredMembers);
    
        /// <summary>
        /// Creates a new instance of the <see cref="CompilerFeatureRequiredAttribute"/> type.
        /// </summary>
        /// <param name="featureName">
        /// The name of the compiler feature.
        /// </param>
        public CompilerFeatureRequiredAttribute(string featureName)
        {
            FeatureName = featureName;
        }
        
        /// <summary>
        /// The name of the compiler feature.
        /// </summary>
        public string FeatureName { get; }
    
        /// <summary>
        /// If true, the compiler can choose to allow access to the location where this attribute is applied if it does not understand <see cref="FeatureName"/>.
        /// </summary>
        public bool IsOptional { get; set; }
    }
}
