namespace NorreRo.Engine.Dictionary
{
    /// <summary>
    /// Areas of the translation dictionary; a translation class names its area by one of these.
    /// </summary>
    public enum DictionaryKeys
    {
        Common
    }
}
