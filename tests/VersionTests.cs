using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.TcGateway.Basic;
using Xunit;

namespace TcGateway.Tests
{
    public class VersionTests
    {
        [Theory]
        [InlineData(false, "Project")]
        [InlineData(true, "Library")]
        public void SaveStoresANewDatasetVersion(bool isLibrary, string kind)
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant", isLibrary);
                // Editing the text gives Save something to store.
                copy.Text = "second";
                Assert.True(fixture.Host.IsEnabled("Versioning.ContextMenu.Save", copy));

                fixture.Run("Versioning.ContextMenu.Save", copy);

                Assert.Contains(kind + "SaveVersionSuccess", fixture.MessageIds);
                // Saving moves the dataset id from 1 to 2 and clears IsModified, both in the
                // version file and on the persistence.
                Assert.Equal("2", new VersionInfoManager().ReadFromElement(HostFixture.VersionInfo(copy), "DatasetVersionId"));
                Assert.Equal("False", new VersionInfoManager().ReadFromElement(HostFixture.VersionInfo(copy), "IsModified"));
                Assert.False(copy.Persistence.IsModified);
            }
        }

        [Fact]
        public void ANewerDatasetIsAskedAboutFirstAndNoStops()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant");
                copy.Text = "second";
                // An id below the repository's makes the local dataset stale. Answering No must
                // stop the save and leave the file unchanged.
                new VersionInfoManager().WriteToElement(HostFixture.VersionInfo(copy), "DatasetVersionId", "0");
                fixture.Answers.Enqueue(ConfirmationResult.No);

                fixture.Run("Versioning.ContextMenu.Save", copy);

                Assert.Contains("StaleDatasetOnSave", fixture.MessageIds);
                Assert.DoesNotContain("ProjectSaveVersionSuccess", fixture.MessageIds);
                Assert.Equal("0", new VersionInfoManager().ReadFromElement(HostFixture.VersionInfo(copy), "DatasetVersionId"));
            }
        }

        [Fact]
        public void AMissingVersionFileWarnsAndDisablesSave()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant");
                copy.Text = "second";
                // Without the version file, the enabled check itself raises the warning, with no
                // command run.
                File.Delete(HostFixture.VersionInfo(copy));

                Assert.False(fixture.Host.IsEnabled("Versioning.ContextMenu.Save", copy));
                Assert.Contains("FileMissingWarning", fixture.MessageIds);
            }
        }

        [Fact]
        public void AFailedWriteToTheRepositoryShowsItsDetailsInTheBox()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant");
                copy.Text = "second";
                // Single throws unless exactly one first dataset exists. A directory named 2.zip
                // beside it blocks the write of the next dataset.
                string firstDataset = Directory.GetFiles(Path.Combine(fixture.DataFolder, "Repository"), "1.zip", SearchOption.AllDirectories).Single();
                Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(firstDataset), "2.zip"));
                string details = null;
                // Shows the real message box, so the text of its detail boxes can be read. The
                // earlier hook is called inside and restored in the finally block.
                fixture.Host.Feedback.MessageBoxPresenter = entry =>
                {
                    Action<Form> answer = HostDialogs.Hook;
                    HostDialogs.Hook = form =>
                    {
                        details = string.Join("|", HostFixture.Descendants(form).OfType<TextBox>().Select(t => t.Text));
                        answer(form);
                    };
                    try { return MessageBoxForm.Show(null, fixture.Host, entry); }
                    finally { HostDialogs.Hook = answer; }
                };

                fixture.Run("Versioning.ContextMenu.Save", copy);

                // The error must be the last message, after any other feedback from the save.
                Assert.Equal("RepositoryAccessError", fixture.MessageIds.Last());
                Assert.Contains("2.zip", details);
                // A failed write must leave the dataset id at 1.
                Assert.Equal("1", new VersionInfoManager().ReadFromElement(HostFixture.VersionInfo(copy), "DatasetVersionId"));
            }
        }

        [Theory]
        [InlineData(false, ".hprj")]
        [InlineData(true, ".hlib")]
        public void ReviseCreatesTheNextRevisionCheckedOut(bool isLibrary, string extension)
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant", isLibrary);
                string itemId = (string)copy.GetExpandoAttribute("ItemId");
                string readOnlyName = null;
                string proposed = null;

                fixture.Run("Versioning.ContextMenu.Revise", copy, dialog =>
                {
                    readOnlyName = ((TextBox)dialog.Controls.Find("textBoxName", true)[0]).ReadOnly + "/" + ((TextBox)dialog.Controls.Find("txtboxItemID", true)[0]).ReadOnly;
                    // The first button in the view fills textBoxRevID. From revision A it proposes
                    // B.
                    HostFixture.Descendants(dialog.ViewControl).OfType<Button>().First().PerformClick();
                    proposed = dialog.Controls.Find("textBoxRevID", true)[0].Text;
                    dialog.Press("OK");
                });

                Assert.Equal("True/True", readOnlyName);
                Assert.Equal("B", proposed);
                Assert.Contains("ItemRevisionTCInfo", fixture.MessageIds);
                CoreObject revised = fixture.Open(isLibrary);
                Assert.Equal("B", revised.GetExpandoAttribute("RevisionId"));
                Assert.False(revised.IsReadOnly);
                string cache = fixture.Host.Settings.GetValue<string>("_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY");
                // The revision lands at cache\TC\<item id>\B\Plant\Plant plus the project or
                // library extension.
                Assert.Equal(Path.Combine(cache, "TC", itemId, "B", "Plant", "Plant" + extension), revised.Persistence.ProjectPath);
            }
        }

        [Fact]
        public void AnExistingRevisionIdIsRefusedAndTheOriginalIsOpenAgain()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant");
                string original = copy.Persistence.ProjectPath;
                // Counted first, so only messages raised by the revise are checked.
                int messages = fixture.MessageIds.Count();

                fixture.Run("Versioning.ContextMenu.Revise", copy, dialog =>
                {
                    // "A" is the revision the new item already has.
                    dialog.Controls.Find("textBoxRevID", true)[0].Text = "A";
                    dialog.Press("OK");
                });

                Assert.DoesNotContain("ItemRevisionTCInfo", fixture.MessageIds.Skip(messages));
                Assert.Equal(original, fixture.Open().Persistence.ProjectPath);
            }
        }
    }
}
