using System.IO;
using System.IO.Compression;
using System.Linq;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.TcGateway.Basic;
using Xunit;

namespace TcGateway.Tests
{
    public class CreateItemTests
    {
        [Theory]
        [InlineData(false, "Project", ".hprj")]
        [InlineData(true, "Library", ".hlib")]
        public void CreateItemLeavesACheckedOutCopyInTheCache(bool isLibrary, string kind, string extension)
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");

                CoreObject copy = fixture.NewItem("Plant", isLibrary);

                Assert.Contains(kind + "CreationSuccess", fixture.MessageIds);
                Assert.Contains("ItemCreationTCInfo", fixture.MessageIds);
                string itemId = (string)copy.GetExpandoAttribute("ItemId");
                Assert.False(string.IsNullOrEmpty(itemId));
                Assert.Equal("A", copy.GetExpandoAttribute("RevisionId"));
                Assert.False(copy.IsReadOnly);
                string cache = fixture.Host.Settings.GetValue<string>("_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY");
                Assert.Equal(Path.Combine(cache, "TC", itemId, "A", "Plant", "Plant" + extension), copy.Persistence.ProjectPath);
                Assert.Equal("1", new VersionInfoManager().ReadFromElement(Path.Combine(cache, "TC", itemId, "A", "VersionInfo.xml"), "DatasetVersionId"));
                Assert.False(fixture.Host.IsEnabled("Versioning.ContextMenu.Save", copy));
                Assert.True(fixture.Host.IsEnabled("Versioning.ContextMenu.CheckIn", copy));

                string dataset = Directory.GetFiles(Path.Combine(fixture.DataFolder, "Repository", "local", "datasets"), "*.zip", SearchOption.AllDirectories).Single();
                using (ZipArchive zip = ZipFile.OpenRead(dataset))
                {
                    ZipArchiveEntry starter = zip.Entries.Single(e => e.Name == "Plant" + extension);
                    Assert.Contains("first", new StreamReader(starter.Open()).ReadToEnd());
                }
            }
        }

        [Fact]
        public void AnItemIdThatExistsIsRefusedAndTheOriginalIsOpenAgain()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                string existing = (string)fixture.NewItem("Plant").GetExpandoAttribute("ItemId");
                CoreObject other = fixture.New("Other");
                string original = other.Persistence.ProjectPath;
                int messages = fixture.MessageIds.Count();

                fixture.Run("Versioning.ContextMenu.CreateItem", other, dialog =>
                {
                    dialog.Controls.Find("txtItemId", true)[0].Text = existing;
                    dialog.Controls.Find("txtRevisionId", true)[0].Text = "A";
                    dialog.Press("OK");
                });

                Assert.Contains("AdapterError", fixture.MessageIds.Skip(messages));
                Assert.DoesNotContain("ProjectCreationSuccess", fixture.MessageIds.Skip(messages));
                CoreObject open = fixture.Open();
                Assert.Equal(original, open.Persistence.ProjectPath);
                Assert.Null(open.GetExpandoAttribute("ItemId"));
            }
        }
    }
}
