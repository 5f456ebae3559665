using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.UI.Controls.Grid;
using Xunit;

namespace TcGateway.Tests
{
    public class SearchTests
    {
        /// <summary>Types into the search dialog, presses Search and returns the result grid.</summary>
        private static Grid Search(DialogFrame dialog, string box, string text)
        {
            HostFixture.Find(dialog, box).Text = text;
            ((Button)HostFixture.Find(dialog, "m_SearchButton")).PerformClick();
            // The result grid is the first Grid inside the grid panel.
            return (Grid)HostFixture.Find(dialog, "m_SearchGridPanel").Controls.OfType<Grid>().First();
        }

        /// <summary>Searches, expands the first item and opens its first revision, with "Check out" as given.</summary>
        private static void SearchAndOpen(HostFixture fixture, string command, string name, bool checkOut)
        {
            fixture.Run(command, null, dialog =>
            {
                Grid grid = Search(dialog, "m_TiaNameTextBox", name);
                // Row 0 is the item. Expanding it inserts its revisions below, so row 1 is its
                // first revision.
                grid.ToggleRow(grid.Rows[0]);
                grid.SelectRow(grid.Rows[1]);
                ((CheckBox)HostFixture.Find(dialog, "m_CheckOutCheckBox")).Checked = checkOut;
                ((Button)HostFixture.Find(dialog, "m_OpenButton")).PerformClick();
                // If the dialog is still open after Open, Cancel closes it so Run can return.
                if (dialog.Visible) dialog.Press("Cancel");
            });
        }

        private static string CheckedInItem(HostFixture fixture, string name, bool isLibrary = false)
        {
            CoreObject copy = fixture.NewItem(name, isLibrary);
            fixture.Run("Versioning.ContextMenu.CheckIn", copy);
            copy = fixture.Open(isLibrary);
            fixture.Host.Execute(isLibrary ? "Library.CloseGlobalLibrary" : "Application.CloseProject", copy);
            // The ItemId is read from the copy after it has been closed.
            return (string)copy.GetExpandoAttribute("ItemId");
        }

        [Fact]
        public void SearchFindsByNameAndShowsNoResultsForAMiss()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CheckedInItem(fixture, "Plant");
                // Each value starts opposite to what is asserted, so the asserts fail if the
                // dialog callback never runs.
                bool searchEnabledWhenBlank = true;
                int found = 0, revisions = 0, missed = 0;
                bool openEnabled = false;

                fixture.Run("TcGateway.Menu.SearchAndOpenProject", null, dialog =>
                {
                    // Read before typing: Search must be disabled while the box is blank.
                    searchEnabledWhenBlank = HostFixture.Find(dialog, "m_SearchButton").Enabled;
                    Grid grid = Search(dialog, "m_TiaNameTextBox", "Pl*");
                    found = grid.Rows.Count;
                    grid.ToggleRow(grid.Rows[0]);
                    // Revisions are the rows that expanding the item added, for example 2 rows
                    // after expanding minus 1 found gives 1.
                    revisions = grid.Rows.Count - found;
                    grid.SelectRow(grid.Rows[1]);
                    openEnabled = HostFixture.Find(dialog, "m_OpenButton").Enabled;
                    grid = Search(dialog, "m_TiaNameTextBox", "Nothing");
                    missed = grid.Rows.Count;
                    dialog.Press("Cancel");
                });

                Assert.False(searchEnabledWhenBlank);
                Assert.Equal(1, found);
                Assert.Equal(1, revisions);
                Assert.True(openEnabled);
                // A miss leaves exactly one row in the grid, not an empty grid.
                Assert.Equal(1, missed);
            }
        }

        [Fact]
        public void ASearchAfterTheConnectionIsLostShowsTheError()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                fixture.Run("TcGateway.Menu.SearchAndOpenProject", null, dialog =>
                {
                    // Disconnecting while the dialog is open makes the next search run without a
                    // connection.
                    fixture.Host.Execute("TcGateway.Menu.Disconnect");
                    Search(dialog, "m_TiaNameTextBox", "Pl*");
                    dialog.Press("Cancel");
                });

                Assert.Contains("AdapterError", fixture.MessageIds);
            }
        }

        [Fact]
        public void AFetchedCopyThatCannotBeOpenedGivesBackItsCheckOutAndOpensNoLinkedLibrary()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                string itemId = CheckedInItem(fixture, "Plant");
                string libraryId = CheckedInItem(fixture, "Parts", true);
                // Deleting the item's folder in the cache forces the next open to fetch the
                // revision again.
                string cache = fixture.Host.Settings.GetValue<string>("_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY");
                Directory.Delete(Path.Combine(cache, "TC", itemId), true);
                string store = Path.Combine(fixture.DataFolder, "Repository", "local");
                // Each dataset is replaced by an archive holding only notes.txt, so the fetched
                // copy cannot be opened.
                foreach (string dataset in Directory.GetFiles(Path.Combine(store, "datasets", itemId), "*.zip", SearchOption.AllDirectories))
                {
                    File.Delete(dataset);
                    using (ZipArchive zip = ZipFile.Open(dataset, ZipArchiveMode.Create)) zip.CreateEntry("notes.txt");
                }
                XDocument storeXml = XDocument.Load(Path.Combine(store, "store.xml"));
                // A link to revision A of the library is added to the first Item's first Revision.
                storeXml.Root.Element("Item").Element("Revision").Add(new XElement("Link", new XAttribute("ItemId", libraryId), new XAttribute("RevisionId", "A")));
                storeXml.Save(Path.Combine(store, "store.xml"));

                SearchAndOpen(fixture, "TcGateway.Menu.SearchAndOpenProject", "Plant", true);

                Assert.Contains("InvalidTcGatewayCachePath", fixture.MessageIds);
                XElement revision = XDocument.Load(Path.Combine(store, "store.xml")).Root.Element("Item").Element("Revision");
                // After the failed open, CheckedOutBy is gone, so the check-out was given back.
                Assert.Null(revision.Attribute("CheckedOutBy"));
                // The linked library must not be opened for a copy that failed to open.
                Assert.DoesNotContain(fixture.Host.Projects.OpenObjects, p => p.IsLibrary);
            }
        }

        [Theory]
        [InlineData(false, "TcGateway.Menu.SearchAndOpenProject")]
        [InlineData(true, "TcGateway.Menu.SearchAndOpenLibrary")]
        public void OpenFetchesTheRevisionReadOnlyOrCheckedOut(bool isLibrary, string command)
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                string itemId = CheckedInItem(fixture, "Plant", isLibrary);

                // Without Check out, the revision opens read-only with its checked-in text. With
                // Check out, it opens writable.
                SearchAndOpen(fixture, command, "Plant", false);

                CoreObject opened = fixture.Open(isLibrary);
                Assert.Equal(itemId, opened.GetExpandoAttribute("ItemId"));
                Assert.True(opened.IsReadOnly);
                Assert.Equal("first", opened.Text);
                fixture.Host.Execute(isLibrary ? "Library.CloseGlobalLibrary" : "Application.CloseProject", opened);

                SearchAndOpen(fixture, command, "Plant", true);

                opened = fixture.Open(isLibrary);
                Assert.False(opened.IsReadOnly);
            }
        }

        [Fact]
        public void AnUnmodifiedCachedCopyIsReused()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CheckedInItem(fixture, "Plant");
                SearchAndOpen(fixture, "TcGateway.Menu.SearchAndOpenProject", "Plant", false);
                CoreObject opened = fixture.Open();
                // The marker lives in the cached copy's folder. It still exists after the second
                // open only if the copy is reused rather than fetched again.
                string marker = System.IO.Path.Combine(opened.Project.DirectoryPath, "local.txt");
                System.IO.File.WriteAllText(marker, "kept");
                fixture.Host.Execute("Application.CloseProject", opened);

                SearchAndOpen(fixture, "TcGateway.Menu.SearchAndOpenProject", "Plant", false);

                Assert.True(System.IO.File.Exists(marker));
                Assert.True(fixture.Open().IsReadOnly);
            }
        }

        [Fact]
        public void ACheckOutHeldByAnotherUserOpensReadOnlyWithAWarning()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "bob");
                CoreObject copy = fixture.NewItem("Plant");
                fixture.Host.Execute("TcGateway.Menu.Disconnect");
                Behind.Connect(fixture, "anna");
                fixture.Host.Execute("Application.CloseProject", copy);

                SearchAndOpen(fixture, "TcGateway.Menu.SearchAndOpenProject", "Plant", true);

                Assert.Contains("AdapterWarning", fixture.MessageIds);
                Assert.True(fixture.Open().IsReadOnly);
            }
        }

        [Fact]
        public void ALocallyModifiedCopyIsKeptWhenTheUserSaysSo()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CheckedInItem(fixture, "Plant");
                SearchAndOpen(fixture, "TcGateway.Menu.SearchAndOpenProject", "Plant", false);
                CoreObject opened = fixture.Open();
                // Setting IsModified to True makes the cached copy look locally modified.
                new Siemens.Automation.TcGateway.Basic.VersionInfoManager().WriteToElement(HostFixture.VersionInfo(opened), "IsModified", "True");
                fixture.Host.Execute("Application.CloseProject", opened);
                // Written after the close, so the marker exists only in the copy on disk.
                string marker = System.IO.Path.Combine(opened.Project.DirectoryPath, "local.txt");
                System.IO.File.WriteAllText(marker, "kept");
                // Queued before the open. Custom1 is the answer this test gives to the warning
                // about the modified copy, and it keeps that copy.
                fixture.Answers.Enqueue(Siemens.Automation.CommonServices.FeedbackService.ConfirmationResult.Custom1);

                SearchAndOpen(fixture, "TcGateway.Menu.SearchAndOpenProject", "Plant", false);

                Assert.Contains("OpenObjectWarningInfo", fixture.MessageIds);
                Assert.True(System.IO.File.Exists(marker));
            }
        }
    }
}
