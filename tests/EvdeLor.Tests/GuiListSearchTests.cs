/*
 * Drives the back office list view models through their own commands against fake views. Each fake
 * records the list handed to RefreshGrid(list), or counts the calls. The usual pattern is: build
 * the view model on a fake, call Init (whose database load fails here), assign the list directly,
 * set SearchTerms, then execute SearchCommand. Together the tests expect these rules. Matching
 * ignores case and surrounding spaces, and blank terms show everything. A null list leads to no
 * refresh, and a delete with nothing selected raises no question. A fake message service answers
 * yes and counts questions, so any delete that reached confirmation would show.
 */
using System.Collections.Generic;
using System.Linq;
using System.Waf.Applications.Services;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Advertise;
using EvdeLor.GUI.View.Campaign;
using EvdeLor.GUI.View.Device;
using EvdeLor.GUI.View.Monitor;
using EvdeLor.GUI.View.Resource;
using EvdeLor.GUI.View.Theme;
using EvdeLor.GUI.View.User;
using EvdeLor.GUI.ViewModel.Advertise;
using EvdeLor.GUI.ViewModel.Campaign;
using EvdeLor.GUI.ViewModel.Device;
using EvdeLor.GUI.ViewModel.Monitor;
using EvdeLor.GUI.ViewModel.Resource;
using EvdeLor.GUI.ViewModel.Theme;
using EvdeLor.GUI.ViewModel.User;
using Xunit;

namespace EvdeLor.Tests
{
    /// <summary>
    /// The back office's list searches and deletes, driven through the view models' own commands
    /// with a view that records what the grid would be given.
    /// </summary>
    public class GuiListSearchTests
    {
        /// <summary>
        /// Shown stays null until RefreshGrid(list) runs, which is how the tests tell a search that
        /// did nothing from one that found nothing. The parameterless RefreshGrid is ignored.
        /// </summary>
        class UserListView : IUserListView
        {
            public List<UserModel> Shown;
            public void RefreshGrid() { }
            public void RefreshGrid(List<UserModel> pSearchResults) { Shown = pSearchResults; }
            public bool ValidateData() { return true; }
            public object DataContext { get; set; }
        }

        class DeviceListView : IDeviceListView
        {
            public List<DeviceModel> Shown;
            public void RefreshGrid() { }
            public void RefreshGrid(List<DeviceModel> pSearchResults) { Shown = pSearchResults; }
            public bool ValidateData() { return true; }
            public object DataContext { get; set; }
        }

        class MonitorView : IMonitorView
        {
            public List<MonitorDevice> Shown;
            public void RefreshGrid() { }
            public void RefreshGrid(List<MonitorDevice> pSearchResults) { Shown = pSearchResults; }
            public bool ValidateData() { return true; }
            public object DataContext { get; set; }
        }

        /// <summary>
        /// One fake serves four list interfaces. These tests only check whether any list refresh
        /// happened, so a shared counter is enough.
        /// </summary>
        class OtherListView : ICampaignListView, IAdvertiseListView, IThemeListView, IResourceListView
        {
            public int Refreshed;
            public void RefreshGrid() { }
            public void RefreshGrid(List<CampaignModel> pSearchResults) { Refreshed++; }
            public void RefreshGrid(List<AdvertiseModel> pSearchResults) { Refreshed++; }
            public void RefreshGrid(List<ThemeModel> pSearchResults) { Refreshed++; }
            public void RefreshGrid(List<ResourceModel> pSearchResults) { Refreshed++; }
            public bool ValidateData() { return true; }
            public object DataContext { get; set; }
        }

        // Answers Yes to every question and counts them.
        class YesMessageService : IMessageService
        {
            /// <summary>
            /// Since every question gets Yes, a nonzero count means some delete got as far as
            /// asking for confirmation.
            /// </summary>
            public int Asked;
            public void ShowMessage(object owner, string message) { }
            public void ShowWarning(object owner, string message) { }
            public void ShowError(object owner, string message) { }
            public bool ShowYesNoQuestion(object owner, string message) { Asked++; return true; }
        }

        // Sync reads the ticks from DeviceList, so a filtered grid must show the list's own devices.
        [Fact]
        public void Monitor_SearchShowsTheListsOwnDevicesSoTicksReachSync()
        {
            var view = new MonitorView();
            var vm = new MonitorViewModel(view);
            // Init is called as the application would call it. Its failed load leaves DeviceList
            // null, so all three commands below are expected to do nothing.
            vm.Init();
            // Init's load fails here (no database), so DeviceList stays null: the commands do nothing.
            vm.SearchCommand.Execute(null);
            vm.SynchronizeCommand.Execute(null);
            vm.RefreshCommand.Execute(null);
            Assert.Null(view.Shown);
            var bar = new MonitorDevice { Id = 1, DeviceName = "Front Bar 2" };
            // Assigning DeviceList directly stands in for a finished load.
            vm.DeviceList = new List<MonitorDevice> { bar, new MonitorDevice { Id = 2, DeviceName = "Hall" } };

            // "BAR" matches "Front Bar 2" despite the case and misses "Hall".
            vm.SearchTerms = "BAR";
            vm.SearchCommand.Execute(null);
            // Assert.Same requires the grid to get the list's own MonitorDevice objects. Ticks set
            // in the grid then land on the objects Sync reads.
            Assert.Same(bar, view.Shown.Single());
        }

        [Fact]
        public void UserList_SearchMatchesNamesAndEmailIgnoringCaseAndShowsCopies()
        {
            var view = new UserListView();
            var vm = new UserListViewModel(view);
            vm.Init();
            var ann = new UserModel { Id = 1, FirstName = "Ann", LastName = "Smith", EmailAddress = "ann@x.org" };
            vm.UserList = new List<UserModel>
            {
                ann,
                new UserModel { Id = 2, FirstName = "Bob", LastName = "Stone", EmailAddress = "bob@mail.SMI" },
                new UserModel { Id = 3, FirstName = "Cid", LastName = "Ray", EmailAddress = "cid@x.org" },
            };

            vm.SearchTerms = "  SMI ";
            vm.SearchCommand.Execute(null);
            Assert.Equal(new[] { 1, 2 }, view.Shown.Select(u => u.Id));
            // Unlike the monitor, the user grid gets copies, so edits in the grid do not reach
            // UserList objects directly.
            Assert.NotSame(ann, view.Shown[0]);

            // Whitespace-only terms count as no filter: all three users are shown and UserList
            // keeps its three entries.
            vm.SearchTerms = "   ";
            vm.SearchCommand.Execute(null);
            Assert.Equal(3, view.Shown.Count);
            Assert.Equal(3, vm.UserList.Count);
        }

        [Fact]
        public void DeviceList_SearchMatchesNameTableOrResolution()
        {
            var view = new DeviceListView();
            var vm = new DeviceListViewModel(view);
            vm.Init();
            // Init's load fails here (no database), so DeviceList stays null: search shows nothing.
            vm.SearchCommand.Execute(null);
            Assert.Null(view.Shown);
            vm.DeviceList = new List<DeviceModel>
            {
                new DeviceModel { Id = 1, DeviceName = "Bar", TableNumber = 12, Resolution = "800x600" },
                new DeviceModel { Id = 2, DeviceName = "Hall", TableNumber = 3, Resolution = "1280x1024" },
                new DeviceModel { Id = 3, DeviceName = "Terrace", TableNumber = 4, Resolution = "1920x1080" },
                new DeviceModel { Id = 4, DeviceName = "Room 12", TableNumber = 5, Resolution = "640x480" },
            };

            // "12" matches Bar through TableNumber 12, Hall through "1280x1024" and "Room 12"
            // through its name. Terrace has table 4 and "1920x1080", with no "12" in either, so it
            // is left out.
            vm.SearchTerms = "12";
            vm.SearchCommand.Execute(null);
            Assert.Equal(new[] { 1, 2, 4 }, view.Shown.Select(d => d.Id));

            // "TERR" matches only the name "Terrace", ignoring case.
            vm.SearchTerms = "TERR";
            vm.SearchCommand.Execute(null);
            Assert.Equal(3, view.Shown.Single().Id);

            // An empty term shows all four devices.
            vm.SearchTerms = "";
            vm.SearchCommand.Execute(null);
            Assert.Equal(4, view.Shown.Count);
        }

        // Init's load fails here (no database), so the list stays null, as it is while it loads.
        [Fact]
        public void Lists_SearchBeforeTheListHasLoadedShowsNothing()
        {
            // Both view models share one fake, so Refreshed counts refreshes from either; zero
            // means neither search refreshed its grid.
            var view = new OtherListView();
            var campaigns = new CampaignListViewModel(view);
            campaigns.Init();
            campaigns.SearchCommand.Execute(null);
            var adverts = new AdvertiseListViewModel(view);
            adverts.Init();
            adverts.SearchCommand.Execute(null);
            Assert.Equal(0, view.Refreshed);
        }

        [Fact]
        public void Lists_DeleteWithNothingSelectedAsksNothing()
        {
            var messages = new YesMessageService();
            var view = new OtherListView();
            // The device list needs its own fake because OtherListView does not implement
            // IDeviceListView. MessageService is set in the initializer, before Init.
            var devices = new DeviceListViewModel(new DeviceListView()) { MessageService = messages };
            devices.Init();
            devices.DeleteDeviceCommand.Execute(null);
            var adverts = new AdvertiseListViewModel(view) { MessageService = messages };
            adverts.Init();
            adverts.DeleteAdvertiseCommand.Execute(null);
            var themes = new ThemeListViewModel(view) { MessageService = messages };
            themes.Init();
            themes.DeleteThemeCommand.Execute(null);
            var resources = new ResourceListViewModel(view) { MessageService = messages };
            resources.Init();
            resources.DeleteResourceCommand.Execute(null);
            // None of the four delete commands asked anything with no selection.
            Assert.Equal(0, messages.Asked);
        }
    }
}
