/*
 * Declares the Entity Framework mapping for articles, their calibrations and their images on the
 * DbModelBuilder passed to Configure. It sets primary keys, caps string column lengths and links
 * each calibration to its article. The key of Article and every column that holds a GUID string
 * share ConfigurationConstants.GuidStringLength, so those columns all have the same width.
 */
using System.Data.Entity;

using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
    public class ArticlesConfigurator : IDbModelConfigurator
    {
        public void Configure(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Article>().HasKey(x => x.Id);
            modelBuilder.Entity<Article>().Property(x => x.Id).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<Article>().Property(x => x.ArticleId).HasMaxLength(25);
            modelBuilder.Entity<Article>().Property(x => x.Name).HasMaxLength(25);
            modelBuilder.Entity<Article>().Property(x => x.MeasuredBSNumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<Article>().Property(x => x.SelectedBSNumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<Article>().Property(x => x.SpecifiedBSNumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<Article>().Property(x => x.ThroughputNumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);


            // The calibration is keyed by ArticleId rather than by an Id of its own. With the
            // one-to-optional mapping below, EF uses that key as the foreign key to Article.Id,
            // which is why both columns use GuidStringLength.
            modelBuilder.Entity<ArticleCalibration>().HasKey(x => x.ArticleId);
            modelBuilder.Entity<ArticleCalibration>().Property(x => x.ArticleId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<ArticleCalibration>().Property(x => x.ActValueNumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<ArticleCalibration>().Property(x => x.CorrFactorNumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<ArticleCalibration>().Property(x => x.DynReading1NumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<ArticleCalibration>().Property(x => x.DynReading2NumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<ArticleCalibration>().Property(x => x.StaticReading1NumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<ArticleCalibration>().Property(x => x.StaticReading2NumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<ArticleCalibration>().Property(x => x.PreWeightNumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);

            // Each calibration must belong to an article, and an article has at most one
            // calibration. Deleting an article also deletes its calibration row.
            modelBuilder.Entity<ArticleCalibration>()
                .HasRequired(c => c.Article)
                .WithOptional(a => a.Calibration)
                .WillCascadeOnDelete();

            // There is one image row per ArticleId. No relationship or column length is declared
            // for images here.
            modelBuilder.Entity<ArticleImage>().HasKey(i => i.ArticleId);
        }
    }
}
