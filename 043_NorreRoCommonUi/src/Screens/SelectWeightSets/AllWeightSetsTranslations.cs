/*
 * Supplies the English default text for the labels of the weight set selection screen's filter and
 * columns. Init gives each property its default through that property's own setter. Every property
 * stores and reads its value through the base class's Get and Set, which take no explicit key, so
 * this class keeps no fields of its own. The Translation attribute files the whole group under a
 * category and a key.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.SelectWeightSets
{
  [Translation("Common", "WeightSetScreen-Filter")]
  public class AllWeightSetsTranslations : Translation
  {
    protected override void Init()
    {
      Title = "Select Weight Set(s)";
      Metric = "Metric";
      Avoirdupois = "Avoirdupois";
      HideInvalid = "Hide invalid";
      EquipmentNumber = "Equipment Number";
      Class = "Class";
      Description1 = "Description 1";
      Description2 = "Description 2";
      IssuedOn = "Issued on";
      CalibrationDueDate = "Calibration due date";
      CertificateNumber = "Certificate number";
      SelectedItems = "Selected items";
      DefaultSorting = "Default sorting";
      // The label for an empty weight set class is the visible text "(All)", not an empty string.
      EmptyWeightSetClass = "(All)";
      // The short labels CertNo, IssueDate and DueDate are separate entries from
      // CertificateNumber, IssuedOn and CalibrationDueDate, so changing one set of texts leaves
      // the other unchanged.
      CertNo = "Cert. No.";
      IssueDate = "Issue Date";
      DueDate = "Due Date";
    }

    public string IssueDate
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string DueDate
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string CertNo
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string EmptyWeightSetClass
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string Title
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string DefaultSorting
    {
      get { return Get(); }
      set { Set(value); }
    }
    
    public string EquipmentNumber
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string Class
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string Metric
    {
      get { return Get(); }
      set { Set(value); }
    }
    
    public string Avoirdupois
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string HideInvalid
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string Description1
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string Description2
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string IssuedOn
    {
      get { return Get(); }
      set { Set(value); }
    }

    public string CalibrationDueDate
    {
      get { return Get(); }
      set { Set(value); }
    }
    
    public string CertificateNumber
    {
      get { return Get(); }
      set { Set(value); }
    }

    /// <summary>
    /// SelectedItems follows the same Get and Set pattern as the other properties, even though its
    /// layout differs.
    /// </summary>
    public string SelectedItems { 
      get { return Get(); }
      set { Set(value); }

    }
  }
}
