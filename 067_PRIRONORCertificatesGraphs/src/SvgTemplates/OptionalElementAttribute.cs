using System;

namespace PRIRONOR.Certificates.Graphs.SvgTemplates
{
    /// <summary>
    /// When added to a field of an SvgTemplate<TElements>,
    /// means that the field doesn't HAVE to be filled.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OptionalElementAttribute : Attribute
    { }
}
