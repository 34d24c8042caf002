/*
 * Wraps another IFoldersSettings and passes its pattern and format through unchanged, but appends
 * a semicolon to its root folders: "C:\T" becomes "C:\T;".
 */
namespace NorreRo.AWICC.Settings;

using PRIRONOR.Translations.Infrastructure;

public class AwiccTranslationFolderSettings : IFoldersSettings
{
    private readonly IFoldersSettings _foldersSettings;

    public AwiccTranslationFolderSettings(IFoldersSettings foldersSettings)
    {
        this._foldersSettings = foldersSettings;
    }

    public string RootFolders => _foldersSettings.RootFolders + ";";
    public string Pattern => _foldersSettings.Pattern;
    public TranslationFormat TranslationFormat => _foldersSettings.TranslationFormat;
}
