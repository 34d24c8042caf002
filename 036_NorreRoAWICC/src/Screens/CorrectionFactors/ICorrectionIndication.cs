/*
 * Exposes a correction indication's Guid id as a view-model property.
 */
using System;
using NorreRo.Engine.ViewModels;

namespace NorreRo.AWICC.Screens.CorrectionFactors
{
    public interface ICorrectionIndication
    {
        ViewModelPropertyEx<Guid> Id { get; }
    }
}
