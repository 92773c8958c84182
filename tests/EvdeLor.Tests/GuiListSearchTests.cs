using System.Collections.Generic;
using System.Linq;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.View.Device;
using EvdeLor.GUI.View.Monitor;
using EvdeLor.GUI.View.User;
using EvdeLor.GUI.ViewModel.Device;
using EvdeLor.GUI.ViewModel.Monitor;
using EvdeLor.GUI.ViewModel.User;
using Xunit;

namespace EvdeLor.Tests
{
    /// <summary>
    /// The back office's list searches, driven through the view models' own SearchCommand with a
    /// view that records what the grid would be given.
    /// </summary>
    public class GuiListSearchTests
    {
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

        // Sync reads the ticks from DeviceList, so a filtered grid must show the list's own devices.
        [Fact]
        public void Monitor_SearchShowsTheListsOwnDevicesSoTicksReachSync()
        {
            var view = new MonitorView();
            var vm = new MonitorViewModel(view);
            vm.Init();
            var bar = new MonitorDevice { Id = 1, DeviceName = "Front Bar 2" };
            vm.DeviceList = new List<MonitorDevice> { bar, new MonitorDevice { Id = 2, DeviceName = "Hall" } };

            vm.SearchTerms = "BAR";
            vm.SearchCommand.Execute(null);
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
            Assert.NotSame(ann, view.Shown[0]);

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
            vm.DeviceList = new List<DeviceModel>
            {
                new DeviceModel { Id = 1, DeviceName = "Bar", TableNumber = 12, Resolution = "800x600" },
                new DeviceModel { Id = 2, DeviceName = "Hall", TableNumber = 3, Resolution = "1280x1024" },
                new DeviceModel { Id = 3, DeviceName = "Terrace", TableNumber = 4, Resolution = "1920x1080" },
                new DeviceModel { Id = 4, DeviceName = "Room 12", TableNumber = 5, Resolution = "640x480" },
            };

            vm.SearchTerms = "12";
            vm.SearchCommand.Execute(null);
            Assert.Equal(new[] { 1, 2, 4 }, view.Shown.Select(d => d.Id));

            vm.SearchTerms = "TERR";
            vm.SearchCommand.Execute(null);
            Assert.Equal(3, view.Shown.Single().Id);

            vm.SearchTerms = "";
            vm.SearchCommand.Execute(null);
            Assert.Equal(4, view.Shown.Count);
        }
    }
}
