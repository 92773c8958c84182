/*
 * Tests the data layer without a database. The Entity Framework mapping is checked by rendering
 * queries to SQL with ToString, which does not open the connection. The file also covers
 * SecurityHandler's encryption and hashing, and checks that the app-setting keys, the enum helper
 * and the schema script's seed rows agree with AppSettingsModel. Finally, it checks that each
 * manager's entity-to-model converters keep every field the two types share.
 */
using System;
using System.Data;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EvdeLor.BAL.Helper;
using EvdeLor.BAL.Managers;
using EvdeLor.BAL.Model;
using EvdeLor.BAL.Utils;
using EvdeLor.DAL.DataHandlers;
using EvdeLor.DAL.Objects;
using Xunit;

namespace EvdeLor.Tests
{
    public class DataLayerTests
    {
        // Built as ConfigViewModel.InitializeConnection builds it; the server is a closed local port.
        static string EntityConnectionString()
        {
            var sql = new SqlConnectionStringBuilder { ["Data Source"] = "127.0.0.1,1", ["User ID"] = "cds_client", ["Password"] = "<db-password>" };
            // The metadata names the three model resources embedded under DataContext. The context
            // reads its mapping from them, so a model exists even though no server answers.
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
            // Each pair names a table that must appear in the SQL of a query on its set.
            // Navigations in the filters pull in joined tables, which are checked below by index.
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
            // Index 3 selects Resource1, which is expected to map to the column named Resource.
            Assert.Contains("[Extent1].[Resource]", queries[3].sql);
            // Index 6 filters devices through Theme.Layout_BannerAdId, so the Layout table must be
            // joined.
            Assert.Contains("[dbo].[Layout]", queries[6].sql);
            // Index 7 filters ad types through Advertises.Resource, so the Resource table must be
            // joined.
            Assert.Contains("[dbo].[Resource]", queries[7].sql);
            // Rendering the SQL must not have opened the connection, which would fail against the
            // closed port.
            Assert.Equal(ConnectionState.Closed, db.Database.Connection.State);
            // Each handler works on its own table.
            Assert.Contains("[dbo].[AdType]", new AdTypeDataHandler(db).SelectAll().ToString());
            // The unit of work releases its context.
            uow.Dispose();
            // After the unit of work is disposed, any query on its context is expected to throw.
            Assert.Throws<ObjectDisposedException>(() => db.Themes.ToString());

            // A plain provider string has no model: the context refuses to build one by code.
            Assert.Throws<UnintentionalCodeFirstException>(() => new EFUnitOfWork("Data Source=127.0.0.1,1;User ID=cds_client"));
        }

        [Fact]
        public void SecurityHandler_RoundTripsAndGivesNullOnWrongKeyOrBadInput()
        {
            // The text includes a non-ASCII letter, so the round trip also checks characters
            // beyond ASCII.
            var secret = SecurityHandler.Encrypt("pässword 1", AppConstant.SECURITY_KEY);
            Assert.NotEqual("pässword 1", secret);
            Assert.Equal("pässword 1", SecurityHandler.Decrypt(secret, AppConstant.SECURITY_KEY));
            // Each failure is expected to give null rather than throw: a wrong key, text that is
            // not Base64, and null input.
            Assert.Null(SecurityHandler.Decrypt(secret, "another key"));
            Assert.Null(SecurityHandler.Decrypt("not base64!", AppConstant.SECURITY_KEY));
            Assert.Null(SecurityHandler.Encrypt(null, AppConstant.SECURITY_KEY));

            // A hash from ComputeHash must match only the text it was made from. A string that is
            // no such hash is expected to give false, not an exception.
            Assert.True(SecurityHandler.CheckHash(SecurityHandler.ComputeHash("abc", null), "abc"));
            Assert.False(SecurityHandler.CheckHash(SecurityHandler.ComputeHash("abc", null), "abd"));
            Assert.False(SecurityHandler.CheckHash("garbage", "abc"));
        }

        [Fact]
        public void AppSettingKeys_EnumsHelperAndSeedRowsNameTheModelProperties()
        {
            var props = typeof(AppSettingsModel).GetProperties().Select(p => p.Name).ToList();
            // Every AppSettingsEnum value must name a property of AppSettingsModel through
            // getAppSettingsEnumToString.
            foreach (EnumsHelper.AppSettingsEnum e in Enum.GetValues(typeof(EnumsHelper.AppSettingsEnum)))
                Assert.Contains(EnumsHelper.getAppSettingsEnumToString(e), props);
            // The helper is expected to list exactly these two languages, in this order.
            Assert.Equal(new[] { "English", "Russian" }, new AppSettingsManager().GetLanguageListFromHelper());

            // The schema script seeds exactly one row per model property (SelectAll fails on any other key).
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "EvdeLor.DAL"))) dir = Path.GetDirectoryName(dir);
            // The loop above walks up from the test output folder until it reaches the source tree
            // holding the EvdeLor.DAL project.
            var script = File.ReadAllText(Path.Combine(dir, "EvdeLor.DAL", "DataContext", "EvdeLorScreen.sql"));
            // Takes the AppSetting insert up to its first semicolon. Each (N'KEY', N'value') pair
            // then becomes one dictionary entry, so a duplicated key would make ToDictionary
            // throw.
            var block = Regex.Match(script, @"INSERT INTO \[dbo\]\.\[AppSetting\][^;]*;").Value;
            var seeded = Regex.Matches(block, @"\(N'(\w+)', N'([^']*)'\)").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            // Both sides are sorted, so the script's order does not matter. Any extra or missing
            // key fails the test.
            Assert.Equal(props.OrderBy(n => n), seeded.Keys.OrderBy(n => n));
            // The seeded language must be one the enum helper knows.
            Assert.Contains(seeded["LANGUAGE"], EnumsHelper.GetLanguageEnumToString());
            Assert.True(int.Parse(seeded["STANDBYTIME"]) > 0);
        }

        // Fills every property the entity shares with its model, converts entity -> model -> entity
        // and checks each value came back.
        static void AssertRoundTrip<TEntity, TModel>(Func<TEntity, TModel> toModel, Func<TModel, TEntity> toEntity) where TEntity : new()
        {
            // Only properties the model also has by name are compared, and virtual getters are
            // skipped.
            var shared = typeof(TEntity).GetProperties().Where(p => typeof(TModel).GetProperty(p.Name) != null && !p.GetGetMethod().IsVirtual).ToList();
            var entity = new TEntity();
            // Each property gets a distinct value from a counter that reaches 8 for the first one:
            // "s8", 8, 8 January 2020, 8.5 or byte 8. Two same-typed fields swapped by a converter
            // would therefore be caught.
            int i = 7;
            foreach (var p in shared)
            {
                var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                i++;
                object v = t == typeof(string) ? "s" + i : t == typeof(int) ? i : t == typeof(bool) ? (object)true
                    : t == typeof(DateTime) ? new DateTime(2020, 1, i) : t == typeof(decimal) ? (object)(i + 0.5m) : new byte[] { (byte)i };
                p.SetValue(entity, v);
            }
            var back = toEntity(toModel(entity));
            foreach (var p in shared)
                Assert.True(Equals(p.GetValue(entity), p.GetValue(back)) || p.PropertyType == typeof(byte[]) && p.GetValue(entity) == p.GetValue(back), typeof(TEntity).Name + "." + p.Name);
        }

        [Fact]
        public void ManagerConverters_CarryEverySharedFieldBothWays()
        {
            AssertRoundTrip<Campaign, CampaignModel>(new CampaignManager().ConvertCampaignObjectToCampaignModel, new CampaignManager().ConvertCampaignModelToCampaignObject);
            AssertRoundTrip<Theme, ThemeModel>(new ThemeManager().ConvertThemeObjectToThemeModel, new ThemeManager().ConvertThemeModelToThemeObject);
            AssertRoundTrip<Resource, ResourceModel>(new ResourceManager().ConvertResourceObjectToResourceModel, new ResourceManager().ConvertResourceModelToResourceObject);
            AssertRoundTrip<Advertise, AdvertiseModel>(new AdvertiseManager().ConvertAdvertiseObjectToAdvertiseModel, new AdvertiseManager().ConvertAdvertiseModelToAdvertiseObject);
            AssertRoundTrip<User, UserModel>(new UserManager().ConvertUserObjectToUserModel, new UserManager().ConvertUserModelToUserObject);
            AssertRoundTrip<Device, DeviceModel>(new DeviceManager().ConvertDeviceObjectToDeviceModel, new DeviceManager().ConvertDeviceModelToDeviceObject);
            // A null entity is expected to give a null model, not an exception.
            Assert.Null(new DeviceManager().ConvertDeviceObjectToDeviceModel(null));
            // The monitor lists a device with no theme.
            Assert.Null(new DeviceManager().ConvertDeviceModelToFrontDeviceModel(new DeviceModel { Id = 1, DeviceName = "Bar" }).Theme);
            Assert.Null(new ResourceManager().ConvertResourceObjectToResourceModel(null));
        }
    }
}
