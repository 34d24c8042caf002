/*
 * Represents one yes/no option on a certificate screen: a Name that keys its translated label, the
 * answer, an optional comment, and flags for whether an answer is mandatory and whether comments
 * are shown. Setting the answer for two specific option names adds or removes an informational
 * notice on this view model. The companion validator requires an answer on mandatory options, and
 * a comment of at most 100 characters when comments are visible and the answer is No.
 */
using FluentValidation;
using VALTEMEX.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;

namespace NorreRo.PSCR.ViewModels
{
  public class OptionInfoVM : BaseChildVM<IPSCRCertificate, BaseVM<IPSCRCertificate>>
  {
    public OptionInfoVM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ICertificateDataFactory certificateDataFactory, BaseVM<IPSCRCertificate> parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
    {
      _certificateDataFactory = certificateDataFactory;
    }

    /// <summary>
    /// The label lookup depends on the translation table, so OptionName is re-announced whenever
    /// translations change.
    /// </summary>
    protected override void TranslationsUpdated()
    {
      base.TranslationsUpdated();

      RaisePropertyChanged(() => OptionName);
    }

    public override void InitializeViewModel()
    {
    }

    /// <summary>
    /// Nothing happens here when the parent screen saves.
    /// </summary>
    protected override void ParentSaved(object sender, SavedEventArgs<IPSCRCertificate> args)
    {
    }

    private readonly ICertificateDataFactory _certificateDataFactory;
    /// <summary>
    /// Looks up "Label_" plus Name, so Name "X" reads key "Label_X"; a missing key yields an empty
    /// string rather than throwing.
    /// </summary>
    public string OptionName => (Translations.ContainsKey($"Label_{Name}") ? Translations[$"Label_{Name}"] : string.Empty);

    // Name
    private string _name;
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        if (_name == value) return;
        _name = value;
        RaisePropertyChanged(() => Name);
      }
    }

    private YesNoOption? _isActionDone;
    public YesNoOption? IsActionDone
    {
      get
      {
        return _isActionDone;
      }
      set
      {
        if (_isActionDone == value) return;
        _isActionDone = value;
        RaisePropertyChanged(() => IsActionDone);
        // Comments is re-announced with the answer because its required rule depends on the answer
        // being No.
        RaisePropertyChanged(() => Comments);
        // Names are compared ignoring case; for these two names a No answer adds a notice keyed
        // "Notify_" plus the name, and any other answer, including null, removes it.
        if (string.Equals(Name, "SamplingConditioningAvailable", System.StringComparison.InvariantCultureIgnoreCase))
        {
          if (value == YesNoOption.No)
          {
            AddInfo("Notify_SamplingConditioningAvailable");
          }
          else
          {
            RemoveMessage("Notify_SamplingConditioningAvailable");
          }
        }
        else if (string.Equals(Name, "AmbientTemperature__20_55", System.StringComparison.InvariantCultureIgnoreCase))
        {
          if (value == YesNoOption.No)
          {
            AddInfo("Notify_AmbientTemperature__20_55");
          }
          else
          {
            RemoveMessage("Notify_AmbientTemperature__20_55");
          }
        }
      }
    }

    // Comments
    private string _comments;
    public string Comments
    {
      get
      {
        return _comments;
      }
      set
      {
        if (_comments == value) return;
        _comments = value;
        RaisePropertyChanged(() => Comments);
      }
    }
    public bool IsMandatory
    {
      get
      {
        return _isMandatory;
      }
      set
      {
        if (_isMandatory == value) return;
        _isMandatory = value;
        RaisePropertyChanged(() => IsMandatory);
      }
    }


    private bool _isMandatory;
    private bool _isCommentsVisible;
    public bool IsCommentsVisible
    {
      get
      {
        return _isCommentsVisible;
      }
      set
      {
        if (_isCommentsVisible == value) return;
        _isCommentsVisible = value;
        RaisePropertyChanged(() => IsCommentsVisible);
      }
    }

    /// <summary>
    /// Shows the comment length against the 100-character limit, e.g. "12/100"; a null or empty
    /// comment shows "0/100".
    /// </summary>
    public string CommentsLength => string.Format("{0}/{1}", !string.IsNullOrEmpty(Comments) ? Comments.Length : 0, 100);
  }


  /// <summary>
  /// Validation messages are translation keys rather than final text.
  /// </summary>
  public class OptionInfoVMValidator : MiraCalBaseValidator<OptionInfoVM>
  {
    public OptionInfoVMValidator()
    {
      // With Name "X", a missing answer on a mandatory option reports "RuleReq_X".
      RuleFor(x => x.IsActionDone).NotNull()
        .When(vm => vm.IsMandatory)
        .WithMessage("RuleReq_{0}", vm => vm.Name);

      // Both comment rules apply only when comments are visible and the answer is No; an empty
      // comment reports RuleReq_Comments and one longer than 100 characters reports
      // RuleMaxLen100_Comments.
      RuleFor(x => x.Comments).NotEmpty()
        .When(vm => vm.IsCommentsVisible && vm.IsActionDone == YesNoOption.No)
        .WithMessage("RuleReq_Comments")
        .Length(0, 100)
        .When(vm => vm.IsCommentsVisible && vm.IsActionDone == YesNoOption.No)
        .WithMessage("RuleMaxLen100_Comments");
    }
  }
}
