/*
 * Reads product version records as JSON from the local data service and maps them to the web
 * entity VersionInfo. The result always contains an entry named "SMC". Any failure, from the
 * request or the mapping, is logged and turns into a null return.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Flurl.Http;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Services.Contracts.Data;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;
using VersionInfo = Evvofen.ObvoRa.SMC.Web.Entities.VersionInfo;

namespace Evvofen.ObvoRa.SMC.Web.Repositories
{
	public class DataServiceRepository : IVersionRepository
	{
		public DataServiceRepository()
		{
			System.Console.WriteLine("Test");
		}
		public async Task<List<VersionInfo>> GetVersionsAsync()
		{
			try
			{
				var versions =
					await "http://localhost/data/versions".WithHeader("Accept", "application/json")
						.GetJsonAsync<List<Evvofen.ObvoRa.Services.Contracts.Data.VersionInfo>>();
				
				// When the service reports no SMC entry, one built from the product name alone is
				// appended, so the mapped list still includes it.
				var smc = versions.FirstOrDefault(v => v.ProductName == "SMC");
				if (smc == null)
				{
					smc = new Evvofen.ObvoRa.Services.Contracts.Data.VersionInfo("SMC");
					versions.Add(smc);
				}

				return versions.Select(s => new VersionInfo()
				{
					ProductName = s.ProductName,
					Version = s.Version
				}).ToList();
			}
			catch (System.Exception ex)
			{
				Logger.Exception(ex);
			}

			return null;
		}
	}
}
