using System;
using System.Data;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using EvdeLor.BAL.Utils;
using Xunit;

namespace EvdeLor.Tests
{
    public class DataLayerTests
    {
        // Built as 005 ConfigViewModel.InitalizeConnection builds it; the server is a closed local port.
        static string EntityConnectionString()
        {
            var sql = new SqlConnectionStringBuilder { ["Data Source"] = "127.0.0.1,1", ["User ID"] = "cds_client", ["Password"] = "<db-password>" };
            return new EntityConnectionStringBuilder
            {
                Provider = "System.Data.SqlClient",
                ProviderConnectionString = sql.ConnectionString,
                Metadata = "res://*/DataContext.EvdeLorScreen.csdl|res://*/DataContext.EvdeLorScreen.ssdl|res://*/DataContext.EvdeLorScreen.msl"
            }.ConnectionString;
        }

        [Fact]
        public void ShippedMapping_MapsEveryDbSetToItsTableWithoutOpeningTheConnection()
        {
            var uow = new EFUnitOfWork(EntityConnectionString());
            var db = uow.DataContainer;
            var queries = new (string table, string sql)[]
            {
                ("Advertise", db.Advertises.Where(a => a.AdTypeId == 1 || a.AdTypeId == 3).ToString()),
                ("AppSetting", db.AppSettings.Where(s => s.Key == "LANGUAGE").ToString()),
                ("BaseTemplate", db.BaseTemplates.ToString()),
                ("Resource", db.Resources.Select(r => r.Resource1).ToString()),
                ("User", db.Users.ToString()),
                ("Campaign", db.Campaigns.ToString()),
                ("Device", db.Devices.Where(d => d.Theme.Layout_BannerAdId.LayoutXml != null).ToString()),
                ("AdType", db.AdTypes.Where(t => t.Advertises.Any(a => a.Resource.Extension == ".png")).ToString()),
                ("Layout", db.Layouts.Where(l => l.Themes_StandByAdId.Any()).ToString()),
                ("Theme", db.Themes.ToString()),
            };
            foreach (var q in queries)
                Assert.Contains("[dbo].[" + q.table + "]", q.sql);
            Assert.Contains("[Extent1].[Resource]", queries[3].sql);
            Assert.Contains("[dbo].[Layout]", queries[6].sql);
            Assert.Contains("[dbo].[Resource]", queries[7].sql);
            Assert.Equal(ConnectionState.Closed, db.Database.Connection.State);

            // A plain provider string has no model: the context refuses to build one by code.
            Assert.Throws<UnintentionalCodeFirstException>(() => new EFUnitOfWork("Data Source=127.0.0.1,1;User ID=cds_client"));
        }
    }
}
