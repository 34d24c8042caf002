/*
 * Spec data that can be saved or deleted, with an inspection-data flag.
 */
namespace NorreRo.Core.Models
{
    public interface ICertificateSpecData
    {
        void Save();
        void Delete();
        bool UseInspectionData { get; set; }
    }
}
