/*
 * Kinds of system part; only Base has a set value, so each later member takes the next integer,
 * and inserting a member shifts every value after it.
 */
namespace NorreRo.PPM.LookupFiles
{
    public enum PartType
    {
        Base = 0,
        Info,
        Model,
        Housing,
        Reference,
        SUT,
        SUT_4000TOC,
        SUT_4000TOCe,
        SUT_450TOC,
        SUT_5000TOCe,
        SUT_5000TOCi,
        SUT_5000TOC,
        SUT_6000TOCi,
        Software,
        TOC,
        TOCSelect,
        TUT,
        TUT_5000TOCe,
        TUT_5000TOC
    }
}
