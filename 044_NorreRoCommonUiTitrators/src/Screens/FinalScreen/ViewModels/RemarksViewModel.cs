/*
 * View model for the remarks input: it holds one validated Remarks property and a maximum length,
 * both filled from a RemarksDto by LoadData. Remarks is registered with the hub's validation on
 * construction and removed again on dispose.
 */
using System;
using Castle.Core.Logging;
using NorreRo.Common.Application.Titrators.Certificate.Dtos;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Titrators.Screens.FinalScreen.ViewModels;

/// <summary>View model for remarks section.</summary>
public class RemarksViewModel : HubValidableModel
{
    private bool _isDisposed;

    /// <summary>Creates new instance.</summary>
    public RemarksViewModel(ILogger logger, FinalScreenTranslations translations)
        : base(logger, translations)
    {
        // The property's validation key is the plain name "Remarks", so it takes errors reported
        // under that property name.
        Remarks = new ViewModelPropertyEx<string>(nameof(Remarks), translations, ViewModelPropertyOptions.Default);
        AddValidables(Remarks);
    }

    /// <summary>Remarks.</summary>
    public ViewModelPropertyEx<string> Remarks { get; }

    /// <summary>Maximal length of remarks.</summary>
    public int RemarksMaxLength { get; private set; }

    /// <summary>Sets DTO to VM.</summary>
    public void LoadData(RemarksDto dto)
    {
        if (dto == null)
        {
            throw new ArgumentNullException(nameof(dto));
        }

        Remarks.RegisterValidatedResult(dto.Remarks);
        RemarksMaxLength = dto.RemarksMaxLength;

        // RemarksMaxLength is a plain auto-property, so the change is raised by hand for bindings
        // to pick up the new limit.
        RaisePropertyChanged(nameof(RemarksMaxLength));
    }

    protected override void Dispose(bool disposing)
    {
        // Repeated calls skip disposing and unregistering Remarks, but still reach the base
        // Dispose.
        if (!_isDisposed)
        {
            if (disposing)
            {
                Remarks.Dispose();
                RemoveValidables(Remarks);
            }

            _isDisposed = true;
        }

        base.Dispose(disposing);
    }
}
