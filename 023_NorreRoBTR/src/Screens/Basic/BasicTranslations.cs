/*
 * Supplies the default English texts for a BTR test screen. Each string property stores and
 * fetches its value through the inherited Get and Set, and the overridden Init gives all of them a
 * default. Callers read the properties to label fields and build prompts. Two of the texts,
 * RemarksNoLongerThan and SkipStageMessage, contain a {0} placeholder that must be filled when the
 * text is used.
 */
using PRIRONOR.Translations;

namespace NorreRo.BTR.Screens.Basic
{
  /// <summary>
  /// The attribute tags the class with the keys "Btr" and "BasicTest". These keys are separate from
  /// the class name, so renaming the class does not change them.
  /// </summary>
  [TranslationAttribute("Btr", "BasicTest")]
  public class BasicTranslations : Translation
  {
    /// <summary>
    /// There is no backing field: the getter and setter pass straight to the base class. A new text
    /// is added by copying this pattern and giving it a default in Init.
    /// </summary>
    public string AbandonDevice
    {
      get => Get();
      set => Set(value);
    }

    public string Header
    {
      get => Get();
      set => Set(value);
    }

    public string DeviceLocation
    {
      get => Get();
      set => Set(value);
    }

    public string Building
    {
      get => Get();
      set => Set(value);
    }

    public string Floor
    {
      get => Get();
      set => Set(value);
    }

    public string Room
    {
      get => Get();
      set => Set(value);
    }

    public string TestSetup
    {
      get => Get();
      set => Set(value);
    }

    public string TestConditions
    {
      get => Get();
      set => Set(value);
    }

    public string TestExecution
    {
      get => Get();
      set => Set(value);
    }

    public string Remarks
    {
      get => Get();
      set => Set(value);
    }

    /// <summary>
    /// This is a composite-format template whose single {0} takes the length limit. For example, a
    /// limit of 200 gives "Remarks can not be longer than 200 characters".
    /// </summary>
    public string RemarksNoLongerThan
    {
      get => Get();
      set => Set(value);
    }

    public string NumberOfTestPoints
    {
      get => Get();
      set => Set(value);
    }

    public string Position
    {
      get => Get();
      set => Set(value);
    }

    public string SkipAsFound
    {
      get => Get();
      set => Set(value);
    }

    public string MalfunctioningDevice
    {
      get => Get();
      set => Set(value);
    }

    public string MalfunctioningDeviceRemark
    {
      get => Get();
      set => Set(value);
    }

    public string SkipAsLeft
    {
      get => Get();
      set => Set(value);
    }

    public string AdjustmentsMade
    {
      get => Get();
      set => Set(value);
    }

    public string AdjustmentsMadeRemark
    {
      get => Get();
      set => Set(value);
    }

    public string DisplayPercentError
    {
      get => Get();
      set => Set(value);
    }

    public string CMV
    {
      get => Get();
      set => Set(value);
    }

    public string TestLoad
    {
      get => Get();
      set => Set(value);
    }

    public string AsFound
    {
      get => Get();
      set => Set(value);
    }

    public string AsLeft
    {
      get => Get();
      set => Set(value);
    }

    public string Indication
    {
      get => Get();
      set => Set(value);
    }

    public string PercentError
    {
      get => Get();
      set => Set(value);
    }

    /// <summary>
    /// This is a full advisory sentence rather than a label. It is kept separate from
    /// DisplayPercentError, which holds the short label text.
    /// </summary>
    public string PercentErrorMessage
    {
      get => Get();
      set => Set(value);
    }
    /// <summary>
    /// The {0} takes the stage name. For example, the AsFound text gives "Indications for As Found
    /// stage will be cleared and removed. Continue?", which is worded as a yes/no prompt.
    /// </summary>
    public string SkipStageMessage
    {
      get => Get();
      set => Set(value);
    }

    public string TestLoadNotFilled
    {
      get => Get();
      set => Set(value);
    }

    /// <summary>
    /// This property holds only the wording of the range rule (1d up to maximum capacity), not the
    /// check itself.
    /// </summary>
    public string TestLoadOutOfRange
    {
      get => Get();
      set => Set(value);
    }

    public string AllIndicationsMustBeConfirmed
    {
      get => Get();
      set => Set(value);
    }

    /// <summary>
    /// The defaults are assigned through the property setters, so the assignment order here does
    /// not need to follow the declaration order. All 31 properties get a value.
    /// </summary>
    protected override void Init()
    {
      Header = "Test Screen";
      AbandonDevice = "Abandon Device";
      DeviceLocation = "Device Location";
      Building = "Building";
      Floor = "Floor";
      Room = "Room";
      TestSetup = "Test Setup";
      TestConditions = "Test Conditions";
      TestExecution = "Test Execution";
      Remarks = "Remarks";
      RemarksNoLongerThan = "Remarks can not be longer than {0} characters";
      NumberOfTestPoints = "Number Of Test Points";
      Position = "Position";
      SkipAsFound = "Skip As Found Testing";
      SkipAsLeft = "Skip As Left Testing";
      MalfunctioningDevice = "Malfunctioning Device";
      // Unlike the short MalfunctioningDevice label, this is a complete sentence meant to be used
      // as remark text.
      MalfunctioningDeviceRemark = "Device was not operational. As Found was not possible to perform.";
      AdjustmentsMade = "Adjustments Made";
      AdjustmentsMadeRemark = "Adjustments were made to this device.";
      DisplayPercentError = "Display Percent Error (ITR)";
      TestLoad = "TestLoad";
      CMV = "CMV";
      AsFound = "As Found";
      AsLeft = "As Left";
      Indication = "Indication";
      PercentError = "Percent Error";
      PercentErrorMessage = "Percent Error is only supposed to be turned on for selected customers. Do not display the percent error unless there is a previous history of ITRs performed at this customer site.";
      // The trailing question mark makes this a confirmation prompt. The stage name must be
      // formatted into {0} before the text is shown.
      SkipStageMessage = "Indications for {0} stage will be cleared and removed. Continue?";
      TestLoadOutOfRange = "The test load value should be between 1d to the maximum capacity of the device";
      TestLoadNotFilled = "The test load is not filled with weights";
      AllIndicationsMustBeConfirmed = "All Indications must be confirmed.";
    }
  }
}
