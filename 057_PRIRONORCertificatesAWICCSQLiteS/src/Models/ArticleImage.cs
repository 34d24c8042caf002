/*
 * Raw image bytes stored against an integer article number.
 */
using System.Data.Entity.ModelConfiguration;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Models
{
    public class ArticleImage
    {
        public int ArticleId { get; set; }
        public byte[] ImgData { get; set; }
    }
}
