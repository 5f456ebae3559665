using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.TcGateway.Ui;
using Siemens.Automation.UI.Controls.Grid;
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
        public void TheValuesCorrectedAfterARefusedOkAndTheChosenFolderAndProjectReachTheStore()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject source = fixture.New("Fourth");
                bool openAfterBlankName = false;

                fixture.Run("Versioning.ContextMenu.CreateItem", source, dialog =>
                {
                    if (dialog.ViewControl is FolderHierarchyUserControl)
                    {
                        var tree = (Siemens.Automation.UI.Controls.TreeView)HostFixture.Find(dialog, "folderHierarchyTreeView");
                        tree.SelectedNode = (Siemens.Automation.UI.Controls.TreeNode)tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Libraries");
                        dialog.Press("OK");
                        return;
                    }
                    if (!(dialog.ViewControl is TcItemCreationControl))
                    {
                        Grid grid = HostFixture.Descendants(dialog).OfType<Grid>().Single();
                        grid.SelectRow(grid.Rows[0]);
                        Behind.Invoke(grid.Body, "OnKeyDown", new KeyEventArgs(Keys.Space));
                        dialog.Press("OK");
                        return;
                    }
                    HostFixture.Descendants(dialog.ViewControl).OfType<Button>().First(b => b.AccessibleName == "Assign").PerformClick();
                    HostFixture.Find(dialog, "txtItemName").Text = "";
                    dialog.Press("OK");
                    openAfterBlankName = dialog.Visible && dialog.DialogResult != DialogResult.OK;
                    HostFixture.Find(dialog, "txtItemName").Text = "Fourth item";
                    ((Button)HostFixture.Find(HostFixture.Find(dialog, "txtFolder"), "DropDownButton")).PerformClick();
                    ((Button)HostFixture.Find(HostFixture.Find(dialog, "txtProject"), "DropDownButton")).PerformClick();
                    dialog.Press("OK");
                });

                Assert.True(openAfterBlankName);
                XElement item = XDocument.Load(Path.Combine(fixture.DataFolder, "Repository", "local", "store.xml")).Root.Element("Item");
                Assert.Equal("Fourth item", (string)item.Attribute("Name"));
                Assert.Equal("F2", (string)item.Attribute("Folder"));
                Assert.Equal("P100", (string)item.Element("Project").Attribute("Key"));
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
