/*
 * Record wrapping one memo string, set through the constructor or an initializer, with value
 * equality.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;

public record MemoReadWriteModel
{
    private readonly string _memo;

    public MemoReadWriteModel(string Memo)
    {
        this._memo = Memo;
    }

    public string Memo
    {
        get => _memo;
        init => _memo = value;
    }
}
