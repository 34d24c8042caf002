/*
 * Stores test loads as one TestLoad row plus one WeightUsage row per used weight, linked by a
 * fresh LoadRefId that serves as the caller's reference. It also rebuilds stored loads into DTOs
 * or domain test loads. Rows are added to and removed from the resolver's container without
 * saving. GetTestLoadModel reads the DTO and hands its load and weights to ITestLoadFactory.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure.Exceptions;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters.Impl
{
  public class TestLoadService : ITestLoadService
  {
    private readonly IAWICCContextResolver _ctxResolver;
    private readonly ITestLoadFactory _testLoadFactory;

    public TestLoadService(IAWICCContextResolver ctxResolver, ITestLoadFactory testLoadFactory)
    {
      _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
      _testLoadFactory = testLoadFactory ?? throw new ArgumentNullException(nameof(testLoadFactory));
    }
    
    public string CreateTestLoad(TestLoadDto testLoad)
    {
      // A null DTO stores nothing and returns a null reference id.
      if (testLoad == null)
        return null;
      
      var tl = new Models.TestLoad
      {
        LoadRefId = GuidKeyHelper.NewKey(),
        Cmv = testLoad.Cmv,
        Load = (decimal) testLoad.TestLoad,
      };

      var ctx = _ctxResolver.Get();
      
      ctx.TestLoadSet.Add(tl);

      // Each WeightUsage row gets both the TestLoad navigation and its LoadRefId, which ties it to
      // the new load.
      foreach (var usedWeight in testLoad.UsedWeights)
      {
        ctx.WeightUsageSet.Add(new WeightUsage
        {
          TestLoad = tl,
          LoadRefId = tl.LoadRefId,
          WeightNumber = usedWeight.WeightNo,
          Nominal = usedWeight.Nominal,
          WSNumber = usedWeight.WeightSetNumber.Value
        });
      }

      return tl.LoadRefId;
    }    
    
    public string UpdateTestLoad(string id, TestLoadDto testLoad)
    {
      // Replacing always issues a new id. The old load and its weight rows are removed first, and
      // a null DTO leaves nothing stored.
      DeleteTestLoad(id);
      return CreateTestLoad(testLoad);
    }

    public bool DeleteTestLoad(string id)
    {
      var ctx = _ctxResolver.Get();
      
      var entity = ctx.TestLoadSet.FirstOrDefault(x => x.LoadRefId == id);

      if (entity == null)
        return false;

      // Weight rows are removed together with the load, so none are left referring to the removed
      // LoadRefId.
      ctx.WeightUsageSet.RemoveRange(ctx.WeightUsageSet.Where(x => x.LoadRefId == id));
      ctx.TestLoadSet.Remove(entity);
        
      return true;
    }

    public TestLoadDto GetTestLoad(string id)
    {
      // Include loads the weight rows in the same query, so UsedWeights can be built without
      // further lookups.
      var tl = _ctxResolver.Get().TestLoadSet
        .Include(t => t.WeightUsage)
        .FirstOrDefault(x => x.LoadRefId == id);
      
      // Unlike DeleteTestLoad, which returns false, a missing id here throws.
      if(tl == null)
        throw new ElementNoFoundInfrastructureException();

      var testLoad = new TestLoadDto
      {
        TestLoad = RangedNumeric.Create(Numeric.Create(tl.Load)),
        Cmv = Numeric.Create(tl.Cmv),
        UsedWeights = tl.WeightUsage.Select(wu => WeightId.Create(wu.WSNumber, wu.Nominal, wu.WeightNumber).Value)
          .ToArray()
      };

      return testLoad;
    }
    
    public async Task<ITestLoad> GetTestLoadModel(string id, CancellationToken cancellationToken)
    {
      var testLoadModel = GetTestLoad(id);
      
      // The factory receives the stored load and weights, and the Value of its result is returned
      // as the domain test load.
      var result = await _testLoadFactory.CreateTestLoadFromWeightSets(testLoadModel.TestLoad,testLoadModel.UsedWeights, null, true, cancellationToken).ConfigureAwait(true);
      return result.Value;
    }
  }
}
