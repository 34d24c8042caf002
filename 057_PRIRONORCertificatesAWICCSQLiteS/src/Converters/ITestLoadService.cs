/*
 * Declares synchronous create, update, delete and lookup of test loads by string id, with the data
 * passed as TestLoadDto.
 */
#region Using Directives

using System.Threading.Tasks;

using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;

#endregion

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters
{
	public interface ITestLoadService
	{
		string CreateTestLoad(TestLoadDto testLoad);
		string UpdateTestLoad(string id, TestLoadDto testLoad);
		bool DeleteTestLoad(string id);
		TestLoadDto GetTestLoad(string id);
		/// <summary>
		/// Unlike GetTestLoad, this returns the domain ITestLoad model and runs asynchronously,
		/// with cancellation.
		/// </summary>
		Task<ITestLoad> GetTestLoadModel(string id, System.Threading.CancellationToken cancellationToken);
	}
}
