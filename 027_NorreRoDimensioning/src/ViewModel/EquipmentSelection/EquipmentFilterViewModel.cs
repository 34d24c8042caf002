/*
 * Holds a set of equipment filter criteria as bindable properties: box id, certificate number,
 * width, length and height as strings, a unit of measure, a three-state certified flag and an
 * enabled-only switch. Each setter stores the value and then raises a change notification by
 * property name through the base class, so a bound view refreshes. Clear resets every criterion
 * through those same setters.
 */
using PRIRONOR.Certificates.Common.Utils;
using System.Runtime.CompilerServices;

namespace NorreRo.Dimensioning.ViewModel.EquipmentSelection
{
   public class EquipmentFilterViewModel : NotifyPropertyBase
   {
      public string BoxId
      {
         get { return boxId; }
         set
         {
            boxId = value;
            // The name passed here has to match the property name exactly, or bindings listening
            // for the change are not refreshed; the same holds for every setter below.
            RaisePropertyChanged("BoxId");
         }
      }

      public string CertificateNumber
      {
         get { return certificateNumber; }
         set
         {
            certificateNumber = value;
            RaisePropertyChanged("CertificateNumber");
         }
      }

      public string Height
      {
         get { return height; }
         set
         {
            height = value;
            RaisePropertyChanged("Height");
         }
      }

      /// <summary>
      /// Nullable so that null is a third state besides true and false; Clear restores this null.
      /// </summary>
      public bool? IsCertified
      {
         get { return isCertified; }
         set
         {
            isCertified = value;
            RaisePropertyChanged("IsCertified");
         }
      }

      public string Length
      {
         get { return length; }
         set
         {
            length = value;
            RaisePropertyChanged("Length");
         }
      }

      public bool ShowEnabledOnly
      {
         get { return showEnabledOnly; }
         set
         {
            showEnabledOnly = value;
            RaisePropertyChanged("ShowEnabledOnly");
         }
      }

      public string UnitOfMeasure
      {
         get { return unitOfMeasure; }
         set
         {
            unitOfMeasure = value;
            RaisePropertyChanged("UnitOfMeasure");
         }
      }

      public string Width
      {
         get { return width; }
         set
         {
            width = value;
            RaisePropertyChanged("Width");
         }
      }

      /// <summary>
      /// Assigns through the properties rather than the fields so each reset raises its own
      /// notification; string criteria become null rather than empty, and ShowEnabledOnly becomes
      /// false.
      /// </summary>
      public void Clear()
      {
         BoxId = null;
         CertificateNumber = null;
         IsCertified = null;
         Width = null;
         Length = null;
         Height = null;
         UnitOfMeasure = null;
         ShowEnabledOnly = false;
      }

      private string boxId;

      private string certificateNumber;

      private string height;

      private bool? isCertified;

      private string length;

      private bool showEnabledOnly;

      private string unitOfMeasure;

      private string width;
   }
}
