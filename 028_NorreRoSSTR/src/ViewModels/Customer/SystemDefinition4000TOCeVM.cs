/*
 * A view model for a certificate's system definition screen, working under a CustomerVM parent. On
 * initialization it fills its fields from the certificate's saved system definition when the
 * certificate is resumed. Otherwise, when the specification is in use and holds a
 * SystemDefinition4000TOCe, it fills them from that specification. Each time the parent saves, it
 * builds a fresh model from the factory and maps its own properties onto it. The result replaces
 * the certificate's system definition data. Every setter raises a change notification only when
 * the stored value actually differs.
 */
namespace NorreRo.SSTR.ViewModels.Customer
{
  using System;
  using NorreRo.Core;
  using NorreRo.Core.Processes;
  using PRIRONOR.Certificates.Common.IoC;
  using PRIRONOR.Certificates.Common.Models;
  using PRIRONOR.Certificates.Common.Utils;
  using PRIRONOR.Certificates.SSTR.Models;
  using PRIRONOR.Certificates.SSTR.Models.Factories;
  using PRIRONOR.TypeMapping;
  using ISFS.WPF.Core.DataModels;
  public class SystemDefinition4000TOCeVM : SSTRBaseChildVM<CustomerVM>
  {
    /// <summary>
    /// Used only in ParentSaved, to create the empty target object that the properties are mapped
    /// onto.
    /// </summary>
    private readonly ICertificateDataFactory _certificateDataFactory;

    public SystemDefinition4000TOCeVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, CustomerVM parentVm)
      : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper, parentVm)
    {
      _certificateDataFactory = certificateDataFactory;
    }

    /// <summary>
    /// Base initialization runs first, so CurrentCertificate and _mapper are usable by the mapping
    /// steps below.
    /// </summary>
    public override void InitializeViewModel()
    {
      base.InitializeViewModel();
      // Sets a date before the resumed branch returns early, so a resumed certificate still has a
      // test date unless the mapping replaces it.
      this.DateOfTest = new DateTime?(DateTime.Now);
      if (this.CurrentCertificate.IsResumed)
      {
        // The resumed path returns here and skips the final date reset, so a date restored from
        // saved data is kept.
        this._mapper.Map<SystemDefinitionBase, SystemDefinition4000TOCeVM>(this.CurrentCertificate.SystemDefinitionData, this);
        return;
      }
      else if (this.CurrentCertificate.Specification.ShouldUse)
      {
        // The as cast yields null when the specification holds another system definition type;
        // then nothing is copied and the fields keep their defaults.
        SystemDefinition4000TOCe systemDefinition4000TOCe = this.CurrentCertificate.Specification.SystemDefinition as SystemDefinition4000TOCe;
        if (systemDefinition4000TOCe != null)
        {
          this._mapper.Map<SystemDefinition4000TOCe, SystemDefinition4000TOCeVM>(systemDefinition4000TOCe, this);
          // Runs after the map, so any comments copied from the specification are cleared and the
          // user starts with an empty comment.
          this.Comments = null;
        }
      }
      // Runs after the specification mapping, so any date it copied is replaced by the current
      // time with its kind set to Unspecified.
      this.DateOfTest = new DateTime?(DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified));
    }

    /// <summary>
    /// Runs the base handling first, then creates a new model on every save, so earlier saved data
    /// is replaced rather than merged.
    /// </summary>
    protected override void ParentSaved(object sender, SavedEventArgs args)
    {
      base.ParentSaved(sender, args);
      SystemDefinition4000TOCe systemDefinition4000TOCe = this._certificateDataFactory.CreateSystemDefinitionFor4000TOCe();
      this.CurrentCertificate.SystemDefinitionData = this._mapper.Map<SystemDefinition4000TOCeVM, SystemDefinition4000TOCe>(this, systemDefinition4000TOCe);
    }

    public DateTime? DateOfTest
    {
      get
      {
        return this._dateOfTest;
      }
      set
      {
        DateTime? dateOfTest = this._dateOfTest;
        DateTime? nullable = value;
        // Two nullable dates count as equal when both are null, or when both have values that are
        // equal; only a real change is stored and announced.
        if (dateOfTest.HasValue == nullable.HasValue && (!dateOfTest.HasValue || dateOfTest.GetValueOrDefault() == nullable.GetValueOrDefault()))
          return;
        this._dateOfTest = value;
        this.RaisePropertyChanged<DateTime?>(() => this.DateOfTest);
      }
    }

    public string TOCSensorPartNo
    {
      get
      {
        return this._tocSensorPartNo;
      }
      set
      {
        // Uses ordinary string equality, so a change from null to an empty string still counts as
        // a change and raises a notification.
        if (this._tocSensorPartNo == value)
          return;
        this._tocSensorPartNo = value;
        this.RaisePropertyChanged<string>(() => this.TOCSensorPartNo);
      }
    }

    public string TOCSensorSerialNo
    {
      get
      {
        return this._tocSensorSerialNo;
      }
      set
      {
        if (this._tocSensorSerialNo == value)
          return;
        this._tocSensorSerialNo = value;
        this.RaisePropertyChanged<string>(() => this.TOCSensorSerialNo);
      }
    }

    public string Comments
    {
      get
      {
        return this._comments;
      }
      set
      {
        if (this._comments == value)
          return;
        this._comments = value;
        // Notifies CommentsLength, so the character counter on screen refreshes as the comment
        // text changes.
        this.RaisePropertyChanged<string>(() => this.CommentsLength);
      }
    }

    public string CommentsLength
    {
      get
      {
        // Shows the current length against a fixed 500, for example "Hello" gives "5/500", while a
        // null or empty comment gives "0/500"; the code here does not cut longer text.
        return string.Format("{0}/{1}", (this.Comments.IsNotNullOrEmpty<char>() ? this.Comments.Length : 0), 500);
      }
    }

    public string M300TOCModelNo
    {
      get
      {
        return this._m300TOCModelNo;
      }
      set
      {
        if (this._m300TOCModelNo == value)
          return;
        this._m300TOCModelNo = value;
        this.RaisePropertyChanged<string>(() => this.M300TOCModelNo);
      }
    }

    public string M300TOCSerialNo
    {
      get
      {
        return this._m300TOCSerialNo;
      }
      set
      {
        if (this._m300TOCSerialNo == value)
          return;
        this._m300TOCSerialNo = value;
        this.RaisePropertyChanged<string>(() => this.M300TOCSerialNo);
      }
    }

    public string FirmwareVersion
    {
      get
      {
        return this._firmwareVersion;
      }
      set
      {
        if (this._firmwareVersion == value)
          return;
        this._firmwareVersion = value;
        this.RaisePropertyChanged<string>(() => this.FirmwareVersion);
      }
    }

    public string SoftwareVersion
    {
      get
      {
        return this._softwareVersion;
      }
      set
      {
        if (this._softwareVersion == value)
          return;
        this._softwareVersion = value;
        this.RaisePropertyChanged<string>(() => this.SoftwareVersion);
      }
    }

    public string TOCSensorId
    {
      get
      {
        return this._tocSensorId;
      }
      set
      {
        if (this._tocSensorId == value)
          return;
        this._tocSensorId = value;
        this.RaisePropertyChanged<string>(() => this.TOCSensorId);
      }
    }

    public string LocalReference
    {
      get
      {
        return this._localReference;
      }
      set
      {
        if (this._localReference == value)
          return;
        this._localReference = value;
        this.RaisePropertyChanged<string>(() => this.LocalReference);
      }
    }

    public string M300TOCMasterVersion
    {
      get
      {
        return this._m300TOCMasterVersion;
      }
      set
      {
        if (this._m300TOCMasterVersion == value)
          return;
        this._m300TOCMasterVersion = value;
        this.RaisePropertyChanged<string>(() => this.M300TOCMasterVersion);
      }
    }

    public string M300TOCCommVersion
    {
      get
      {
        return this._m300TOCCommVersion;
      }
      set
      {
        if (this._m300TOCCommVersion == value)
          return;
        this._m300TOCCommVersion = value;
        this.RaisePropertyChanged<string>(() => this.M300TOCCommVersion);
      }
    }

    public string M300TOCId
    {
      get
      {
        return this._m300TOCId;
      }
      set
      {
        if (this._m300TOCId == value)
          return;
        this._m300TOCId = value;
        this.RaisePropertyChanged<string>(() => this.M300TOCId);
      }
    }

    /// <summary>
    /// Backing fields for the properties above; within this class, only the property setters assign
    /// them.
    /// </summary>
    private DateTime? _dateOfTest;
    private string _tocSensorPartNo;
    private string _tocSensorSerialNo;
    private string _comments;
    private string _m300TOCModelNo;
    private string _m300TOCSerialNo;
    private string _firmwareVersion;
    private string _softwareVersion;
    private string _tocSensorId;
    private string _localReference;
    private string _m300TOCMasterVersion;
    private string _m300TOCCommVersion;
    private string _m300TOCId;
  }
}
