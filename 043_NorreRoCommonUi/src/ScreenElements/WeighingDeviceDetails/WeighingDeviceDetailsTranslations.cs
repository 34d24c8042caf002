/*
 * Supplies the default English display strings for a weighing-device details screen element:
 * labels for the device, its terminal and its metrology fields, plus three length-limit messages.
 * Init assigns every default through the property setters, and each property reads and writes
 * through the base Translation's Get and Set rather than through a backing field.
 * GetChangeableString gives callers a way to fetch an entry by a key string instead of through a
 * typed property.
 */
namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails
{
  using PRIRONOR.Translations;


  /// <summary>
  /// The two attribute arguments identify this set of strings; the display-mode translations use
  /// the same first value with a different second one.
  /// </summary>
  [Translation("Common", "WeighingDeviceDetails")]
  public class WeighingDeviceDetailsTranslations : Translation
  {
    /// <summary>
    /// Defaults are assigned through the property setters, so they go into the same store that the
    /// getters read from.
    /// </summary>
    protected override void Init()
    {
      this.Title = "Device Details";
      this.SerialNo = "Serial Number";
      this.Manufacturer = "Manufacturer";
      this.Model = "Model";
      this.AssetNo = "Asset Number";
      this.AltAssetId = "Alternate Asset Number";

      this.TerminalAssetNo = "Terminal Asset Number";
      this.TerminalModel = "Terminal Model";
      this.TerminalSerialNo = "Terminal Serial Number";

      // The {0} placeholder takes the character limit when the message is formatted, e.g.
      // formatting with 20 yields a message that ends in "20 characters"; the two messages below
      // follow the same pattern.
      this.TerminalAssetNoTooLong = "Terminal Asset Number can not be longer than than {0} characters";
      this.TerminalModelTooLong = "Terminal Model can not be longer than than {0} characters";
      this.TerminalSerialNoTooLong = "Terminal Serial Number can not be longer than than {0} characters";

      this.InstrumentType = "Instrument Type";
      this.Class = "Class";
      this.UnitOfMeasure = "Unit of Measure";
      // A format string, not a finished label: formatting it with 2 gives "Range 2", so a single
      // entry can label any number of ranges.
      this.RangeFormat = "Range {0}";
      this.Capacity = "Capacity";
      this.D = "d Value";
      this.E = "e Value";
      this.SingleRange = "Single Range";
      this.MultiInterval = "Multi-Interval";
      this.MultipleRange = "Multiple Range";
      this.WindowComparator = "Window Comparator";
    }


    /// <summary>
    /// Every property in this class has the same shape: the getter returns the base Get() and the
    /// setter hands the value to the base Set().
    /// </summary>
    public string Title
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string SerialNo
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string Manufacturer
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string Model
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string AssetNo
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string AltAssetId
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string TerminalAssetNo
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string TerminalModel
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string TerminalSerialNo
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string TerminalAssetNoTooLong
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string TerminalModelTooLong
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string TerminalSerialNoTooLong
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string InstrumentType
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string Class
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string UnitOfMeasure
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string RangeFormat
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string E
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string D
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string Capacity
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string SingleRange
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string MultipleRange
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string MultiInterval
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string WindowComparator
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    /// <summary>
    /// Returns the base GetChangeable result for the given key as an IChangeableString, for callers
    /// that need an entry by its key rather than a plain string.
    /// </summary>
    public PRIRONOR.WPF.MVVM.IChangeableString GetChangeableString(string key)
    {
      return this.GetChangeable(key);
    }
  }
}
