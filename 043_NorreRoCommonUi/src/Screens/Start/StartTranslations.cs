/*
 * Holds the Start step's Header text, which defaults to "Init" and is stored through the base Get
 * and Set.
 */
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Screens.Start
{
  [Translation("Common", "Start")]
  public class StartTranslations : Translation
  {
    protected override void Init()
    {
      Header = "Init";
    }

    public string Header
    {
      get { return Get(); }
      set { Set(value); }
    }
  }
}
