/*
 * Public class whose only member is an empty private nested class.
 */
namespace NorreRo.CLV.LookupFiles.xsd {
    public class ApplicableTolerances {
        private class ClassesDataTable {
        }
    }
}
