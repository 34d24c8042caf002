namespace NorreRo.Core.Common
{
    /// <summary>Takes the keyboard focus away from the focused element.</summary>
    public class KeyboardImpl : IKeyboard
    {
        public void ClearFocus()
        {
            System.Windows.Input.Keyboard.ClearFocus();
        }
    }
}
