using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.TcGateway.Basic;
using Xunit;

namespace TcGateway.Tests
{
    public class LockTests
    {
        private static bool CheckedOutByMe(HostFixture fixture, CoreObject copy)
        {
            // The check uses only the item id, the revision id and the name read from the copy's
            // attributes.
            var businessLogic = (ITcGatewayBusinessLogic)fixture.Host.Context.Load("Siemens.Automation.TcGateway.BusinessLogic.TcGatewayBusinessLogicDlc");
            var tcObject = new TcGatewayObject { ItemId = (string)copy.GetExpandoAttribute("ItemId"), RevisionId = (string)copy.GetExpandoAttribute("RevisionId"), Name = copy.Name };
            return (bool)businessLogic.IsCheckOutByCurrentLoggedInUser(tcObject).ReturnValue;
        }

        /// <summary>
        /// The same flow runs for a project and for a global library.
        /// </summary>
        [Theory]
        [InlineData(false, "Project")]
        [InlineData(true, "Library")]
        public void CheckInThenCheckOut(bool isLibrary, string kind)
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant", isLibrary);
                copy.Text = "second";

                // With no queued answers, every confirmation is answered Ok.
                fixture.Run("Versioning.ContextMenu.CheckIn", copy);

                copy = fixture.Open(isLibrary);
                // After check-in, the reopened copy is read-only, keeps the edit, and its
                // DatasetVersionId goes from 1 to 2.
                Assert.True(copy.IsReadOnly);
                Assert.Equal("second", copy.Text);
                Assert.Equal("2", new VersionInfoManager().ReadFromElement(HostFixture.VersionInfo(copy), "DatasetVersionId"));
                Assert.Contains(kind + "CheckInSuccess", fixture.MessageIds);
                Assert.False(CheckedOutByMe(fixture, copy));

                fixture.Run("Versioning.ContextMenu.CheckOut", copy);

                copy = fixture.Open(isLibrary);
                Assert.False(copy.IsReadOnly);
                Assert.Contains(kind + "CheckOutSuccess", fixture.MessageIds);
                Assert.True(CheckedOutByMe(fixture, copy));
            }
        }

        [Fact]
        public void CheckOutOfAnOlderCopyFetchesTheLatestAfterTheConfirmDialog()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant");
                copy.Text = "second";
                fixture.Run("Versioning.ContextMenu.CheckIn", copy);
                copy = fixture.Open();
                // To make the copy stale, the file text and DatasetVersionId are set back to the
                // first revision. It is then reopened so the host loads the stale file.
                File.WriteAllText(copy.Persistence.ProjectPath, File.ReadAllText(copy.Persistence.ProjectPath).Replace("second", "stale"));
                new VersionInfoManager().WriteToElement(HostFixture.VersionInfo(copy), "DatasetVersionId", "1");
                fixture.Host.Execute("Application.CloseProject", copy);
                copy = ((HostProject)fixture.Host.Projects.Open(copy.Persistence.ProjectPath, false, true, false).ReturnValue).Root;
                string shown = null;

                // The caption and the dialog's control texts are joined into one string so the
                // check below can search them.
                fixture.Run("Versioning.ContextMenu.CheckOut", copy, dialog =>
                {
                    shown = dialog.Caption + dialog.ViewControl.Controls.Cast<Control>().Select(c => c.Text).Aggregate("", (a, b) => a + b);
                    dialog.Press("OK");
                });

                Assert.Contains("Plant [", shown);
                Assert.DoesNotContain(fixture.Host.Feedback.Entries, e => e.Message.Kind == "Error");
                copy = fixture.Open();
                Assert.False(copy.IsReadOnly);
                // After OK, the latest content and version 2 replace the stale copy.
                Assert.Equal("second", copy.Text);
                Assert.Equal("2", new VersionInfoManager().ReadFromElement(HostFixture.VersionInfo(copy), "DatasetVersionId"));
            }
        }

        [Fact]
        public void CancelCheckOutAsksAndOpensTheLatestReadOnly()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant");
                copy.Text = "discarded";
                copy.Project.Save();

                // One Ok answers the cancel confirmation.
                fixture.Answers.Enqueue(ConfirmationResult.Ok);
                fixture.Run("Versioning.ContextMenu.CancelCheckOut", copy);

                Assert.Contains("CancelCheckOutConfirmationOkCancel", fixture.MessageIds);
                copy = fixture.Open();
                Assert.True(copy.IsReadOnly);
                // The saved edit is discarded, and the copy shows the checked-in text again.
                Assert.Equal("first", copy.Text);
                Assert.False(CheckedOutByMe(fixture, copy));
            }
        }

        [Fact]
        public void TheLockRulesRefuseWithTheirMessages()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                CoreObject copy = fixture.NewItem("Plant");

                // The copy is already checked out by this user, so the check-out is refused.
                fixture.Run("Versioning.ContextMenu.CheckOut", copy);
                Assert.Contains("ProjectCheckedOutByCurrentUser", fixture.MessageIds);

                fixture.Run("Versioning.ContextMenu.CheckIn", copy);
                copy = fixture.Open();
                string starter = copy.Persistence.ProjectPath;
                fixture.Host.Execute("Application.CloseProject", copy);
                // Reopened from the starter path after check-in, so the copy is no longer checked
                // out when CancelCheckOut runs.
                copy = ((HostProject)fixture.Host.Projects.Open(starter, false, false, false).ReturnValue).Root;

                fixture.Run("Versioning.ContextMenu.CancelCheckOut", copy);
                Assert.Contains("ProjectNotCheckedOutByCurrentUser", fixture.MessageIds);
            }
        }

        [Fact]
        public void ACheckOutHeldByAnotherUserIsRefused()
        {
            using (var fixture = new HostFixture())
            {
                // bob creates the item and so holds its check-out before anna connects.
                Behind.Connect(fixture, "bob");
                CoreObject copy = fixture.NewItem("Plant");
                string starter = copy.Persistence.ProjectPath;
                fixture.Host.Execute("TcGateway.Menu.Disconnect");
                Behind.Connect(fixture, "anna");
                fixture.Host.Execute("Application.CloseProject", copy);
                copy = ((HostProject)fixture.Host.Projects.Open(starter, false, true, false).ReturnValue).Root;

                fixture.Run("Versioning.ContextMenu.CheckOut", copy);

                // The refusal comes as a warning, and the copy stays read-only.
                Assert.Contains("AdapterWarning", fixture.MessageIds);
                Assert.True(fixture.Open().IsReadOnly);
            }
        }
    }
}
