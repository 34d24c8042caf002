/*
 * One test result row, identified by lane and conveyor numbers, with static, dynamic and overall
 * states kept as strings.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto
{
    public class MIDTestItemDto
    {
        public int Lane { get; set; }
        public int Conveyor { get; set; }
        public string StaticTestsState { get; set; }
        public string DynamicTestsState { get; set; }
        public string OverallTestsState { get; set; }
    }
}
