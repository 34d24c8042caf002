/*
 * Edits the closing details of a dimensioning certificate: as-found, as-left and next calibration
 * dates, customer contact, remarks and the sealed-on-departure answer. InitializeViewModel copies
 * these from CurrentCertificate into local properties and derives a default next calibration date.
 * Save writes them back after the base save; only on forward navigation does it also mark the
 * certificate complete and store report elements. Until Save runs, edits live only in this view
 * model's fields. Date setters also raise notifications for the dates checked against them, so
 * bound validation re-evaluates.
 */
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.Reporting;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace NorreRo.Dimensioning.ViewModel.Final
{
   public class FinalViewModel : DimensioningBaseViewModel
   {
      /// <summary>
      /// Leaves Header, Footer and YesNoNaOptionsCollection unset; only the constructor taking a
      /// certificate builds them.
      /// </summary>
      public FinalViewModel()
      {
      }

      public FinalViewModel(DimensioningCertificate certificate, string screenName)
          : base(certificate, screenName)
      {
         Header = new DimensioningCertificateHeaderViewModel(this, screenName, true, Options.None);
         Footer = new DimensioningFinalFooterViewModel(this);
         // Each enum string value pairs a numeric Key, cast back to YesNoNaOption, with its
         // display text; TranslationsUpdated later refreshes these labels.
         YesNoNaOptionsCollection = new ObservableCollection<EnumListItem<YesNoNaOption>>(
             from switchType in PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(YesNoNaOption))
             select new EnumListItem<YesNoNaOption>((YesNoNaOption)switchType.Key, switchType.Value));
      }

      public override void InitializeViewModel()
      {
         base.InitializeViewModel();

         // Writes a default straight onto the certificate, before any Save, so the as-left date
         // below starts populated when none was stored.
         if (null == CurrentCertificate.DefaultAsLeftCalibrationDate)
         {
            CurrentCertificate.DefaultAsLeftCalibrationDate = DateTime.Now;
         }

         // Turns the stored translatable item into a nullable enum; a missing item stays null,
         // meaning no option is selected.
         SelectedSystemSealedOnDepartureOption = 
             CurrentCertificate.Device.SystemSealedOnDeparture != null ? 
           CurrentCertificate.Device.SystemSealedOnDeparture.Value : null;

         // default initialization of this screen
         AsFoundCalibrationDate = CurrentCertificate.DefaultAsFoundCalibrationDate.Value;
         AsLeftCalibrationDate = CurrentCertificate.DefaultAsLeftCalibrationDate;
         // Starts with the flag off, so the date computed below is only a suggestion: Save stores
         // null for it unless the flag is switched on.
         SetNextCalibrationDate = false;
         // Falls back to the as-found date when no as-left date is set.
         DateTime lastCalibrationDateBase = AsLeftCalibrationDate ?? AsFoundCalibrationDate;
         // Example: base 15 Mar 2024: the 1st of its month, +1 year +1 month gives 1 Apr 2025,
         // minus one day gives 31 Mar 2025, the last day of the base date's month one year later.
         NextCalibrationDate = lastCalibrationDateBase.AddDays(1 - lastCalibrationDateBase.Day).AddYears(1).AddMonths(1).AddDays(
            -1); //move to last day of month
         CustomerName = CurrentCertificate.Customer.Contact;
         CustomerPhone = CurrentCertificate.Customer.PhoneNumber;
         CustomerEmail = CurrentCertificate.Customer.Email;
         Remarks = CurrentCertificate.Remarks;
      }

      /// <summary>
      /// Runs the base save first, then copies this screen's values onto CurrentCertificate.
      /// </summary>
      protected override void Save()
      {
         base.Save();

         CurrentCertificate.AsFoundCalibrationDate = AsFoundCalibrationDate;
         CurrentCertificate.AsLeftCalibrationDate = AsLeftCalibrationDate;
         // When the flag is off, null is stored whatever NextCalibrationDate holds.
         CurrentCertificate.NextCalibrationDate =
            SetNextCalibrationDate ? NextCalibrationDate : null;
         CurrentCertificate.Remarks = Remarks;

         // customer details
         CurrentCertificate.Customer.Contact = CustomerName;
         CurrentCertificate.Customer.Email = CustomerEmail;
         CurrentCertificate.Customer.PhoneNumber = CustomerPhone;
         // A null selection clears the stored item; otherwise the enum is wrapped through
         // GenericTranslatableItem.Create.
         CurrentCertificate.Device.SystemSealedOnDeparture = SelectedSystemSealedOnDepartureOption == null ? null : 
             GenericTranslatableItem<YesNoNaOption>.Create((YesNoNaOption)SelectedSystemSealedOnDepartureOption);

         
         // Runs after every field above and Complete have been written, so the report collection
         // receives the certificate in its updated state.
         if (NavigationDirection == NavigationDirection.Next)
         {
             // will be skipped if the user clicks on back
            CurrentCertificate.Complete = true;

            //save reportingElementsSync
            ReportingHandler.CollectAndStoreReportElements<NorreRo.Core.Reporting.CollectDataAttribute, NorreRo.Core.Reporting.ReportingItemDefinition>(
                                                                         CurrentCertificate, CurrentCertificate.CertificateId);
         }
      }

      /// <summary>
      /// RemarksCharactersEntered is built from a translated format string, so it is re-raised
      /// here, and the option labels are re-translated in place.
      /// </summary>
      protected override void TranslationsUpdated(object sender, EventArgs e)
      {
         base.TranslationsUpdated(sender, e);
         this.RaisePropertyChanged("RemarksCharactersEntered");
         YesNoNaOptionsCollection.UpdateEnumListTranslations(Translations); 
      }

      /// <summary>
      /// Also notifies the as-left and next dates because their validation rules compare against
      /// this date.
      /// </summary>
      public DateTime AsFoundCalibrationDate
      {
         get
         {
            return asFoundCalibrationDate;
         }
         set
         {
            asFoundCalibrationDate = value;
            RaisePropertyChanged("AsFoundCalibrationDate");
            RaisePropertyChanged("AsLeftCalibrationDate");
            RaisePropertyChanged("NextCalibrationDate");
         }
      }

      /// <summary>
      /// Also notifies the next date, whose validation falls back on the as-found date only when
      /// this one is null.
      /// </summary>
      public DateTime? AsLeftCalibrationDate
      {
         get
         {
            return asLeftCalibrationDate;
         }
         set
         {
            asLeftCalibrationDate = value;
            RaisePropertyChanged("AsLeftCalibrationDate");
            RaisePropertyChanged("NextCalibrationDate");
         }
      }

      /// <summary>
      /// Visible only for Options.AsLeft and collapsed for every other option; it is evaluated on
      /// each read and no change notification is raised for it.
      /// </summary>
      public Visibility AsLeftDateVisibility
      {
         get
         {
            if (CurrentCertificate.CurrentOption == Options.AsLeft)
               return Visibility.Visible;
            else
               return Visibility.Collapsed;
         }
      }

      public string CustomerEmail
      {
         get
         {
            return customerEmail;
         }
         set
         {
            customerEmail = value;
            RaisePropertyChanged("CustomerEmail");
         }
      }

      public string CustomerName
      {
         get
         {
            return customerName;
         }
         set
         {
            customerName = value;
            RaisePropertyChanged("CustomerName");
         }
      }

      public string CustomerPhone
      {
         get
         {
            return customerPhone;
         }
         set
         {
            customerPhone = value;
            RaisePropertyChanged("CustomerPhone");
         }
      }

      public override bool IsFinalViewModel
      {
         get { return true; }
      }

      public DateTime? NextCalibrationDate
      {
         get
         {
            return nextCalibrationDate;
         }
         set
         {
            nextCalibrationDate = value;
            RaisePropertyChanged("NextCalibrationDate");
         }
      }

      public string Remarks
      {
         get
         {
            return remarks;
         }
         set
         {
            remarks = value;
            RaisePropertyChanged("Remarks");
            RaisePropertyChanged("RemarksCharactersEntered");
         }
      }

      /// <summary>
      /// Counts the characters of Remarks, with null counted as 0, and passes that count as the
      /// first format argument; for example, "abc" gives 3.
      /// </summary>
      public string RemarksCharactersEntered
      {
         get
         {
            int charactersEnteredAmount = (Remarks ?? "").Length;
            return string.Format(Translations["CharactersEntered"], charactersEnteredAmount);
         }
      }

      public YesNoNaOption? SelectedSystemSealedOnDepartureOption
      {
         get { return selectedSystemSealedOnDepartureOption; }
         set
         {
            selectedSystemSealedOnDepartureOption = value;
            RaisePropertyChanged("SelectedSystemSealedOnDepartureOption");
         }
      }

      /// <summary>
      /// Revalidates NextCalibrationDate on every change because its empty-date rule only applies
      /// while this flag is true.
      /// </summary>
      public bool SetNextCalibrationDate
      {
         get
         {
            return setNextCalibrationDate;
         }
         set
         {
            setNextCalibrationDate = value;
            RaisePropertyChanged("SetNextCalibrationDate");
            RaisePropertyChanged("NextCalibrationDate");
            ValidateProperty(() => NextCalibrationDate);
         }
      }

      /// <summary>
      /// Auto-property with no change notification; the collection is filled in the constructor and
      /// its items are re-translated in place.
      /// </summary>
      public ObservableCollection<EnumListItem<YesNoNaOption>> YesNoNaOptionsCollection { get; set; }

      private DateTime asFoundCalibrationDate;

      private DateTime? asLeftCalibrationDate;

      private string customerEmail;

      private string customerName;

      private string customerPhone;

      private DateTime? nextCalibrationDate;

      private string remarks;

      private YesNoNaOption? selectedSystemSealedOnDepartureOption;

      private bool setNextCalibrationDate;
   }
}
