using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Titrators.Screens.FinalScreen;

/// <summary>Translations for final section of certificate.</summary>
[Translation("CommonTitrator", "FinalScreen")]
public class FinalScreenTranslations : Translation
{
    /// <inheritdoc />
    protected override void Init()
    {
        // These English texts are defaults set in Init; translated values replace them through
        // Set.
        Header = "Final";
        Remarks = "Remarks";
        CertificationDate = "Certification Date";
        // The length message uses placeholder {1}, not {0}, so the limit must arrive as the second
        // format argument; translated texts have to keep that index.
        RemarksLengthValidationMessage = "Remarks can not be longer than {1} characters";
        // Placeholder {0} receives the count of characters still allowed.
        RemarksInputCharactersLeftMessage = "{0} character(s) left";
        NextTestDateMustBeInFutureMessage = "Next test date must be in the future";
    }

    /// <summary>Header of screen.</summary>
    public string Header
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Remarks.</summary>
    public string Remarks
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Certification date.</summary>
    public string CertificationDate
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Validation message of remarks length validation.</summary>
    public string RemarksLengthValidationMessage
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Characters left info message for remarks control.</summary>
    public string RemarksInputCharactersLeftMessage
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Validation message of next test date.</summary>
    public string NextTestDateMustBeInFutureMessage
    {
        get => Get();
        set => Set(value);
    }
}
