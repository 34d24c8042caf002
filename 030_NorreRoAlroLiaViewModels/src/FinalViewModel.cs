using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;

namespace NorreRo.AlroLia.ViewModels
{
  /// <summary>
  /// Final ViewModel
  /// </summary>
  public class FinalViewModel : AlroLiaBaseViewModel
  {

    #region Constructor
    /// <summary>
    /// Constructor of FinalViewModel
    /// </summary>
    /// <param name="certificate">Certificate represented by ViewModel</param>
    /// <param name="screenName">Name of the screen</param>
    public FinalViewModel(IOVscCertificate certificate, string screenName)
      : base(certificate, screenName)
    {
      Header = new OVsCertificateHeaderViewModel(this, screenName);
      Footer = new AlroLiaFinalFooterViewModel(this);
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Method which is called when viewmodel content should be refreshed, in most cases also on window startup.
    /// </summary>
    public override void InitializeViewModel()
    {
      // The option is set before the base initialisation runs, so anything the base reads during
      // initialisation already sees the as-left option.
      CurrentCertificate.CurrentOption = Options.AsLeft;
      
      //base initialization method
      base.InitializeViewModel();
      IsMexicoCertificate = CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.NTEP_MX;
      //local view model properties
      YesNoOptions = new ObservableCollection<EnumListItem<YesNoOptions>>();
      ContactIndustries = new ObservableCollection<EnumListItem<CustomerContactIndustry>>();
      ContactPositions = new ObservableCollection<EnumListItem<ContactPosition>>();
      UpdateTranslationsLocal();
      // The option lists are rebuilt whenever the translations change, so the labels follow the
      // language. Each call to this method adds one more handler, so repeated initialisation also
      // repeats the rebuild.
      Translations.CollectionChanged += TranslationsCollectionChanged;

      // This checksum is computed on the certificate as loaded, before any edits on this screen;
      // Save computes it again after writing the final values.
      var certificate = CurrentCertificate.Serialize();
      ChecksumValue = certificate.CalculateChecksum();

      CertificateId = CurrentCertificate.CertificateId;

      CustomerContact = CurrentCertificate.CustomerContact;
      ContactEmail = CurrentCertificate.CustomerContactEmail;
      ContactPhone = CurrentCertificate.CustomerContactPhone;

      CalibrationDate = CurrentCertificate.CalibrationDate;

      // The due date is always reset to the last day of this month next year, whatever the
      // certificate already holds.
      NextCalibrationDate = GetLastDayOfCurrentMonthPlusOneYear();

      Remarks = CurrentCertificate.Remarks ?? string.Empty;
    }

    /// <summary>
    /// Handles translations
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      UpdateTranslationsLocal();
    }

    private void UpdateTranslationsLocal()
    {
      // The current selections are captured before the lists are cleared, because clearing leaves
      // the selected items detached from the new lists. On the first call the properties are still
      // null, so the values fall back to those stored on the certificate.
      YesNoOptions? currentSealed = Sealed?.Value ?? CurrentCertificate.Device.SealedOnDeparture;
      ContactPosition? currentPosition = ContactPosition?.Value ?? CurrentCertificate.CustomerContactPosition;
      CustomerContactIndustry? currentIndustry = ContactIndustry?.Value ?? CurrentCertificate.CustomerContactInustry;

      //local view model properties
      YesNoOptions.Clear();
      // Labels are looked up by the enum member name, so every member listed here needs a
      // translation key of the same spelling.
      YesNoOptions.Add(new EnumListItem<YesNoOptions>(PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.Yes, Translations[PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.Yes.ToString()]));
      YesNoOptions.Add(new EnumListItem<YesNoOptions>(PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.No, Translations[PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.No.ToString()]));

      ContactIndustries.Clear();
      ContactIndustries.Add(new EnumListItem<CustomerContactIndustry>(CustomerContactIndustry.Agricultural, Translations[CustomerContactIndustry.Agricultural.ToString()]));
      ContactIndustries.Add(new EnumListItem<CustomerContactIndustry>(CustomerContactIndustry.HouseholdAndCommercial, Translations[CustomerContactIndustry.HouseholdAndCommercial.ToString()]));
      ContactIndustries.Add(new EnumListItem<CustomerContactIndustry>(CustomerContactIndustry.Healthcare, Translations[CustomerContactIndustry.Healthcare.ToString()]));
      ContactIndustries.Add(new EnumListItem<CustomerContactIndustry>(CustomerContactIndustry.Education, Translations[CustomerContactIndustry.Education.ToString()]));
      ContactIndustries.Add(new EnumListItem<CustomerContactIndustry>(CustomerContactIndustry.Scrap, Translations[CustomerContactIndustry.Scrap.ToString()]));
      ContactIndustries.Add(new EnumListItem<CustomerContactIndustry>(CustomerContactIndustry.Legal, Translations[CustomerContactIndustry.Legal.ToString()]));
      ContactIndustries.Add(new EnumListItem<CustomerContactIndustry>(CustomerContactIndustry.Government, Translations[CustomerContactIndustry.Government.ToString()]));
      ContactIndustries.Add(new EnumListItem<CustomerContactIndustry>(CustomerContactIndustry.Travel, Translations[CustomerContactIndustry.Travel.ToString()]));
      ContactIndustries.Add(new EnumListItem<CustomerContactIndustry>(CustomerContactIndustry.Other, Translations[CustomerContactIndustry.Other.ToString()]));

      ContactPositions.Clear();
      ContactPositions.Add(new EnumListItem<ContactPosition>(PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.Assistant, Translations[PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.Assistant.ToString()]));
      ContactPositions.Add(new EnumListItem<ContactPosition>(PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.CEO, Translations[PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.CEO.ToString()]));
      ContactPositions.Add(new EnumListItem<ContactPosition>(PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.QARepresentative, Translations[PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.QARepresentative.ToString()]));
      ContactPositions.Add(new EnumListItem<ContactPosition>(PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.ManagingDirector, Translations[PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.ManagingDirector.ToString()]));
      ContactPositions.Add(new EnumListItem<ContactPosition>(PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.Manager, Translations[PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.Manager.ToString()]));
      ContactPositions.Add(new EnumListItem<ContactPosition>(PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.Operator, Translations[PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.Operator.ToString()]));
      ContactPositions.Add(new EnumListItem<ContactPosition>(PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.Official, Translations[PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.Official.ToString()]));
      ContactPositions.Add(new EnumListItem<ContactPosition>(PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.Other, Translations[PRIRONOR.Certificates.ALROLIA.Models.ContactPosition.Other.ToString()]));

      // The selection is re-pointed to the freshly translated item with the same enum value; if no
      // item matches, FirstOrDefault sets it to null.
      if (currentSealed.HasValue)
      {
        //Sealed of Departure
        Sealed = YesNoOptions.FirstOrDefault(x => x.Value == currentSealed);
      }

      if (currentIndustry.HasValue)
      {
        //General Contact Industry
        ContactIndustry = ContactIndustries.FirstOrDefault(x => x.Value == currentIndustry);
      }
      
      if (currentPosition.HasValue)
      {
        //General Contact Position
        ContactPosition = ContactPositions.FirstOrDefault(x => x.Value == currentPosition);
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the collection of yes / no options for translation
    /// </summary>
    public ObservableCollection<EnumListItem<YesNoOptions>> YesNoOptions { get; set; }

    /// <summary>
    /// Gets the collection  contact industries
    /// </summary>
    public ObservableCollection<EnumListItem<CustomerContactIndustry>> ContactIndustries { get; set; }

    /// <summary>
    /// Gets the collection contact positions
    /// </summary>
    public ObservableCollection<EnumListItem<ContactPosition>> ContactPositions { get; set; }
    

    /// <summary>
    /// Gets or sets the sealed on departure option
    /// </summary>
    public EnumListItem<YesNoOptions> Sealed { get; set; }

    /// <summary>
    /// Gets a value indicating whether this is Mexican certificate
    /// </summary>
    public bool IsMexicoCertificate { get; private set; }

    /// <summary>
    /// Gets the last day of the certificate month year
    /// </summary>
    /// <returns></returns>
    private DateTime GetLastDayOfCurrentMonthPlusOneYear()
    {
      // Worked example: on 14 March 2024 this gives 1 March 2024, then 1 March 2025, then 1 April
      // 2025, then 31 March 2025, the last day of the same month one year later.
      var current = DateTime.Now.Date;
      // Stepping back to the first of the month before adding a year and a month avoids
      // end-of-month clamping; adding to 31 January directly would land on 28 or 29 February and
      // lose the day.
      var firstOfMonth = current.AddDays(1 - current.Day);
      return firstOfMonth.AddYears(1).AddMonths(1).AddDays(-1);
    }

    /// <summary>
    /// Gets a value indicating whether ViewModel wraps last step in a process
    /// </summary>
    public override bool IsFinalViewModel
    {
      get { return true; }
    }

    /// <summary>
    /// Updates errors in a Main ViewModel
    /// </summary>
    public override void UpdateParentErrors() { }

    /// <summary>
    /// Updates messages in a Main ViewModel
    /// </summary>
    public override void UpdateParentMessages() { }

    /// <summary>
    /// Gets alerts for child presenters
    /// </summary>
    /// <returns>Collection of Alerts</returns>
    public override IEnumerable<Message> GetChildMessages()
    {
      return Enumerable.Empty<Message>();
    }

    /// <summary>
    /// Saves object to the database
    /// </summary>
    protected override void Save()
    {
      CurrentCertificate.CalibrationDate = CalibrationDate;
      // Reading Value requires a due date; the validator rejects an empty one, so Save relies on
      // validation having passed first.
      CurrentCertificate.NextCalibrationDate = NextCalibrationDate.Value;
      CurrentCertificate.Remarks = Remarks;
      CurrentCertificate.Complete = true;
      CurrentCertificate.Device.SealedOnDeparture = Sealed?.Value;

      // Worked example: points 500 and 1000 with unit kg become "500 kg, 1000 kg"; no points give
      // an empty string.
      CurrentCertificate.Device.MPEChangePointsJoined = string.Join(", ",
        CurrentCertificate.MPEChangePoints.Select(x => x.PointValue + " " + CurrentCertificate.Device.UnitOfMeasure));
      
      CurrentCertificate.CustomerContact = CustomerContact;
      CurrentCertificate.CustomerContactEmail = ContactEmail;
      CurrentCertificate.CustomerContactPhone = ContactPhone;
      CurrentCertificate.CustomerContactInustry = ContactIndustry?.Value;
      CurrentCertificate.CustomerContactPosition = ContactPosition?.Value;

      //save summary informations
      if (CurrentCertificate.OptionsPerformed == UniqueOption.None
        || (CurrentCertificate.AsFoundPerformed && !CurrentCertificate.AsLeftPerformed))
      {
        CurrentCertificate.OptionsPerformed = UniqueOption.None;
        CurrentCertificate.SaveSummaryInformation(Options.None);
      }
      else
      {
        CurrentCertificate.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;
        CurrentCertificate.SaveSummaryInformation(Options.AsFound | Options.AsLeft);
      }

      //calculate checksum
      XmlDocument certificate = CurrentCertificate.Serialize();
      ChecksumValue = certificate.CalculateChecksum();
      CurrentCertificate.Checksum = ChecksumValue;
    }
    #endregion

    #region Data Properties

    /// <summary>
    /// Gets or sets the certificate checksum
    /// </summary>
    public string ChecksumValue
    {
      get
      {
        return _checksum;
      }
      set
      {
        _checksum = value;
        RaisePropertyChanged(() => ChecksumValue);
      }
    }

    /// <summary>
    /// Gets or sets certificate id (MiraCalCertififcateId)
    /// </summary>
    public string CertificateId
    {
      get
      {
        return _certificateId;
      }
      set
      {
        _certificateId = value;
        RaisePropertyChanged(() => CertificateId);
      }
    }

    /// <summary>
    /// Gets or sets a certificate calibration date
    /// </summary>
    public DateTime CalibrationDate
    {
      get
      {
        return _calibrationDate;
      }
      set
      {
        _calibrationDate = value;
        RaisePropertyChanged(() => CalibrationDate);
      }
    }

    /// <summary>
    /// Gets or sets a certificate calibration due date
    /// </summary>
    public DateTime? NextCalibrationDate
    {
      get
      {
        return _nextCalibrationDate;
      }
      set
      {
        _nextCalibrationDate = value;
        RaisePropertyChanged(() => NextCalibrationDate);
      }
    }

    /// <summary>
    /// Gets or sets certificate remarks
    /// </summary>
    public string Remarks
    {
      get
      {
        return _remarks;
      }
      set
      {
        _remarks = value;
        RaisePropertyChanged(() => Remarks);
      }
    }

    /// <summary>
    /// Gets or sets the certificate Customer Contact
    /// </summary>
    public string CustomerContact
    {
      get
      {
        return _customerContact;
      }
      set
      {
        _customerContact = value;
        RaisePropertyChanged(() => CustomerContact);
      }
    }

    /// <summary>
    /// Gets or sets the certificate contact phone
    /// </summary>
    public string ContactPhone
    {
      get
      {
        return _contactPhone;
      }
      set
      {
        _contactPhone = value;
        RaisePropertyChanged(() => ContactPhone);
      }
    }

    /// <summary>
    /// Gets or sets the certificate contact mail
    /// </summary>
    public string ContactEmail
    {
      get
      {
        return _contactEmail;
      }
      set
      {
        _contactEmail = value;
        RaisePropertyChanged(() => ContactEmail);
      }
    }

    /// <summary>
    /// Gets or sets the certificate customer contact position
    /// </summary>
    public EnumListItem<ContactPosition> ContactPosition { get; set; }

    /// <summary>
    /// Gets or sets a certificate customer contact industry
    /// </summary>
    public EnumListItem<CustomerContactIndustry> ContactIndustry { get; set; }
    #endregion

    #region Backing Fields
    private string _customerContact;
    private string _contactPhone;
    private string _contactEmail;

    /// <summary>
    /// backing field for ChecksumValue
    /// </summary>
    private string _checksum;
    /// <summary>
    /// backing field for CertificateId
    /// </summary>
    private string _certificateId;
    /// <summary>
    /// backing field for CalibrationDate
    /// </summary>
    private DateTime _calibrationDate;
    /// <summary>
    /// backing field for NextCalibrationDate
    /// </summary>
    private DateTime? _nextCalibrationDate;
    /// <summary>
    /// backing field for Remarks
    /// </summary>
    private string _remarks;
    #endregion
  }
}
