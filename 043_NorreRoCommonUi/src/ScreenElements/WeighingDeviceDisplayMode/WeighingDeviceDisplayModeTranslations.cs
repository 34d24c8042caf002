/*
 * Supplies the default English strings for the display-mode element: the mode label, the two mode
 * options, the high-resolution field label and three validation messages for that value. Like the
 * other translation classes, each property reads and writes through the base Get and Set, and Init
 * fills in the defaults.
 */
namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceDisplayMode
{
  using PRIRONOR.Translations;


  [Translation("Common", "WeighingDeviceDisplayMode")]
  public class WeighingDeviceDisplayModeTranslations : Translation
  {
    protected override void Init()
    {
      this.DisplayMode = "Display Mode";
      this.Normal = "Normal";
      this.HeighResolution = "High Resolution";
      this.HeighResolutionValue = "High resolution value";

      // Message text for the digit rule; by this wording, 0.05 satisfies it and 0.03 does not.
      this.HighResolutionLastDigitInvalid = "Last significant digit has to be 1, 2 or 5";

      this.HighResolutionRequired = "High resolution value is required";

      // Message for a high-resolution value that is not finer than the finest range readability.
      this.HighResCannotBeGrThanFinesRangeReadability = "High resolution value must be finer than the finest range readability";
    }


    public string DisplayMode
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string Normal
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string HeighResolution
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string HeighResolutionValue
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string HighResolutionLastDigitInvalid
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string HighResolutionRequired
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }

    public string HighResCannotBeGrThanFinesRangeReadability
    {
      get { return this.Get(); }

      set { this.Set(value); }
    }
  }
}
