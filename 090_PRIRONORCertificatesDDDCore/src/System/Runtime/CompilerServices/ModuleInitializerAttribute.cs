#pragma warning disable 1591

// ReSharper disable once CheckNamespace
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Used to indicate to the compiler that a method should be called
    /// in its containing module's initializer.
    /// </summary>
    /// <remarks>
    /// When one or more valid methods with this attribute are found in a compilation,
    /// the compiler will emit a module initializer which calls each of the attributed methods.
    ///
    /// A valid method must be "static void", must be non-generic, must be non-virtual,
    /// and must be parameterless. Additionally, it must be accessible from the enclosing
    /// module, so it must be either internal and marked with <see cref="InternalsVisibleToAttribute"/>
    /// or public.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
