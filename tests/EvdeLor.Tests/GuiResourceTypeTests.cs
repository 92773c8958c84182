using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using EvdeLor.BAL.Model;
using EvdeLor.GUI.Properties;
using EvdeLor.GUI.Utils;
using EvdeLor.GUI.View.Resource;
using EvdeLor.GUI.ViewModel.Resource;
using Xunit;

namespace EvdeLor.Tests
{
    /// <summary>
    /// The back office's resource-type texts (Utils.EnumsHelper) read from the shipped
    /// Properties/Resource.resx and mapped back to the type stored in the database.
    /// </summary>
    public class GuiResourceTypeTests
    {
        [Fact]
        public void ResourceTypeTexts_ComeFromTheResourcesAndMapBackToTheirType()
        {
            var texts = EnumsHelper.GetResourceTypesEnumToString();
            Assert.Equal(new[] { Resource.TextImage, Resource.TextVideo, Resource.TextTextBox, Resource.TextWebBrowser }, texts);
            Assert.All(texts, t => Assert.False(string.IsNullOrEmpty(t)));
            Assert.Equal(4, texts.Distinct().Count());

            // What the resource window stores as the type: the enum name of the chosen text.
            Assert.Equal(new[] { "IMAGE", "VIDEO", "TEXTBOX", "WEB_BROWSER" },
                texts.Select(t => EnumsHelper.getResourceTypesStringToEnum(t).ToString()));
        }

        class ResourceView : IResourceView
        {
            public void SetVisibilityForWebBrowserTextBox(bool bVisible) { }
            public void SetVisibilityForBrowseButton(bool bVisible) { }
            public void SetVisibilityForAdvancedConfigurationButton(bool bVisible) { }
            public bool ValidateData() { return true; }
            public object DataContext { get; set; }
        }

        class Messages : System.Waf.Applications.Services.IMessageService
        {
            public List<string> Errors = new List<string>();
            public void ShowMessage(object owner, string message) { }
            public void ShowWarning(object owner, string message) { }
            public void ShowError(object owner, string message) { Errors.Add(message); }
            public bool ShowYesNoQuestion(object owner, string message) { return false; }
        }

        /// <summary>
        /// Saves each link through the resource window's Save command against a page served on
        /// localhost, whose paths are case-sensitive; returns the window's errors. The database is
        /// not here, so each save that passes the link check ends in the saving error.
        /// </summary>
        static List<string> SaveWebLinks(string pPath, int pCount, out ResourceViewModel pViewModel)
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string root = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(root);
            server.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = server.GetContext();
                        context.Response.StatusCode = context.Request.Url.PathAndQuery == pPath ? 200 : 404;
                        byte[] page = Encoding.UTF8.GetBytes("<html>menu</html>");
                        context.Response.OutputStream.Write(page, 0, page.Length);
                        context.Response.Close();
                    }
                }
                // Closing the listener ends the loop.
                catch (System.Exception) { }
            }) { IsBackground = true }.Start();
            // A first request outside the timed checks: the web stack starts slowly.
            using (var client = new WebClient())
                client.DownloadString(root.TrimEnd('/') + pPath);

            var messages = new Messages();
            var vm = new ResourceViewModel(new ResourceView());
            try
            {
                vm.Init();
                vm.MessageService = messages;
                vm.SelectedResourceType = Resource.TextWebBrowser;
                for (int i = 0; i < pCount; i++)
                {
                    vm.ResourceModel = new ResourceModel { ResourceName = "Menu" };
                    vm.ResourceWebBrowser = " " + root.TrimEnd('/') + pPath + " ";
                    vm.SaveNewResourceCommand.Execute(null);
                }
            }
            finally
            {
                server.Close();
            }
            pViewModel = vm;
            return messages.Errors;
        }

        [Fact]
        public void WebLink_IsStoredAsTypedApartFromSpaces()
        {
            ResourceViewModel vm;
            List<string> errors = SaveWebLinks("/Menu/Today?Day=Mon", 1, out vm);

            Assert.Equal(new[] { Resource.FileSavingError }, errors);
            Assert.EndsWith("/Menu/Today?Day=Mon", vm.ResourceWebBrowser);
            Assert.Equal(vm.ResourceWebBrowser, Encoding.Unicode.GetString(vm.ResourceModel.Resource1));
        }

        [Fact]
        public void WebLink_ChecksInARowEachFindThePage()
        {
            ResourceViewModel vm;
            List<string> errors = SaveWebLinks("/menu", 4, out vm);

            Assert.Equal(Enumerable.Repeat(Resource.FileSavingError, 4), errors);
        }
    }
}
