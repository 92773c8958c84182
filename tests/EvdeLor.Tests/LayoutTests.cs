/*
 * Checks the shipped database seed layouts and the control list format shared by the back office
 * and Sync. SeedRows walks up from the test output folder to the folder holding EvdeLor.DAL, reads
 * the schema script and collects each BaseTemplate insert as a name and value pair. The first test
 * compares each base layout's control list against the designer's control kinds and its XAML
 * canvas. The second writes controls with the back office type and reads them with Sync's type.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;
using GarbeRel.CommonUtility.Helper;
using EvdeLor.GUI.ControlTemplates;
using Xunit;

namespace EvdeLor.Tests
{
    public class LayoutTests
    {
        /// <summary>
        /// The XAML namespace that carries the x:Name attribute used to match canvas elements to
        /// control ids.
        /// </summary>
        private static readonly XNamespace XamlX = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// The BaseTemplate seed rows of the shipped schema script, by name.
        /// </summary>
        private static Dictionary<string, string> SeedRows()
        {
            var dir = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "EvdeLor.DAL")))
            {
                dir = dir.Parent;
            }
            string script = File.ReadAllText(Path.Combine(dir.FullName, "EvdeLor.DAL", "DataContext", "EvdeLorScreen.sql"));
            // Captures the two N'...' literals of a single-line VALUES clause: the first as the
            // name, the second as the value. For example, VALUES (N'BannerNewLayout', N'<Canvas
            // ...>') gives the key BannerNewLayout. A literal containing a quote does not match,
            // and a repeated name makes ToDictionary throw.
            return Regex.Matches(script, @"INSERT INTO \[dbo\]\.\[BaseTemplate\][^\n]*VALUES \(N'([^']*)', N'([^']*)'\)")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        }

        [Fact]
        public void SeedLayouts_ListEveryControlByNameInTheirCanvas()
        {
            var rows = SeedRows();
            // The kinds the designer knows are the template properties of ControlXmlTemplate.
            var known = typeof(ControlXmlTemplate).GetProperties()
                .Where(p => p.IsDefined(typeof(XmlIgnoreAttribute), false)).Select(p => p.PropertyType.Name).ToList();
            // Nine kinds; removing the two the designer adds leaves seven for each base layout.
            Assert.Equal(9, known.Count);
            // The designer adds images and text boxes; the base layouts hold one of every other kind.
            var baseKinds = known.Except(new[] { "ImageTemplate", "TextBoxTemplate" }).OrderBy(v => v);

            foreach (string name in new[] { "BannerNewLayout", "StandByNewLayout" })
            {
                // Each layout has a companion row named "<layout> Control" holding its serialized
                // control list.
                List<ControlXmlTemplate> controls = SerializationHelper.DeserializeObjectsByXmlSerializer<ControlXmlTemplate>(rows[name + " Control"]);
                // Both sides are sorted, so row order does not matter. Each of the seven kinds
                // must appear exactly once.
                Assert.Equal(baseKinds, controls.Select(v => v.ControlType).OrderBy(v => v));

                XElement canvas = XElement.Parse(rows[name]);
                Assert.Equal("Canvas", canvas.Name.LocalName);
                foreach (ControlXmlTemplate control in controls)
                {
                    // Exactly one canvas child must carry an x:Name equal to each ControlId.
                    Assert.Single(canvas.Elements(), e => (string)e.Attribute(XamlX + "Name") == control.ControlId);
                }
                // Besides the listed controls, the canvas must hold the advertisement control
                // named "Advertisement".
                Assert.Contains(canvas.Elements(), e => e.Name.LocalName == "ucAdvertisement" && (string)e.Attribute(XamlX + "Name") == "Advertisement");
            }

            // The text block seed is a canvas whose first child is the text block control.
            XElement textBlock = XElement.Parse(rows["ResourceTextBlock"]);
            Assert.Equal("Canvas", textBlock.Name.LocalName);
            Assert.Equal("ucResourceTextBlock", textBlock.Elements().First().Name.LocalName);
        }

        [Fact]
        public void ControlXml_WrittenByBackOffice_ReadsBackThroughSync()
        {
            var written = new List<ControlXmlTemplate>
            {
                new ControlXmlTemplate { ControlId = "Image1", ControlType = "ImageTemplate", ResourceName = "logo" },
                new ControlXmlTemplate { ControlId = "Total", ControlType = "TotalTemplate", ResourceName = "" },
            };
            string xml = SerializationHelper.SerializeObjectsByXmlSerializer(written);

            List<EvdeLor.Sync.ControlXmlTemplate> read = SerializationHelper.DeserializeObjectsByXmlSerializer<EvdeLor.Sync.ControlXmlTemplate>(xml);
            // The empty ResourceName shows as nothing after the final "|". A null would
            // concatenate the same way, so this check does not tell the two apart.
            Assert.Equal(new[] { "Image1|ImageTemplate|logo", "Total|TotalTemplate|" },
                read.Select(v => v.ControlId + "|" + v.ControlType + "|" + v.ResourceName));
        }
    }
}
