namespace NorreRo.CLV.Models
{
    public enum TypeOfInspection
    {
        /// <summary>
        /// Only the first member is pinned to 0; the rest count up from it, so Deactivate_Skip is
        /// 8.
        /// </summary>
        InitialFactory_A1 = 0,
        InitialField_A2,
        Subsequent_A3,
        Reeximination_A7,
        Initial_M1,
        Initial_M2,
        Subsequent_M3,
        ReExam_M7,
        Deactivate_Skip,
        // The names the certificate gives the initial factory inspection (the initial inspections
        // that take the acceptance tolerance).
        Initial_T = InitialFactory_A1,
        InitialField_A1 = InitialFactory_A1
    }
}
