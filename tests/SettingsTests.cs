using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.FrameApplication;
using Xunit;

namespace TcGateway.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The settings page writes the cache folder under this key. The spelling must match the
        /// key the page uses, so it is not a name to correct here.
        /// </summary>
        private const string CachePath = "TcGatwaySettings/TcCachePathTextBox";

        /// <summary>Opens the cache settings page from the main window's Options menu, types a path and presses OK.</summary>
        private static string EnterCachePath(HostFixture fixture, string path)
        {
            // Stays null when the page accepts the path and closes on OK. It is set only when the
            // page is still open after OK.
            string refusal = null;
            // Saved before the window opens and put back after it closes, so the presenter is the
            // same before and after the call.
            Func<Siemens.Automation.CommonServices.FeedbackEntry, ConfirmationResult> presenter = fixture.Host.Feedback.MessageBoxPresenter;
            using (var window = new MainWindow(fixture.Host))
            {
                // The hook runs for every dialog the host shows. Message boxes get the fixture's
                // next answer, and any other form is taken to be the settings page.
                HostDialogs.Hook = form =>
                {
                    var messageBox = form as MessageBoxForm;
                    if (messageBox != null)
                    {
                        messageBox.Answer(fixture.NextAnswer());
                        return;
                    }
                    // The search is recursive and throws if the control is absent, so a renamed
                    // control fails the test here.
                    var textBox = (TextBox)form.Controls.Find("SettingsTextBox", true)[0];
                    textBox.Text = path;
                    ((DialogFrame)form).Press("OK");
                    // A page still visible after OK has refused the path. Its error text is read
                    // before Cancel closes it.
                    if (!form.Visible) return;
                    refusal = form.Controls.Find("SettingsError", true)[0].Text;
                    ((DialogFrame)form).Press("Cancel");
                };
                // First throws if the menu has no "Options" item. The settings page is assumed to
                // be that menu's first entry.
                var options = (ToolStripMenuItem)window.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Options");
                options.DropDownItems[0].PerformClick();
            }
            fixture.Host.Feedback.MessageBoxPresenter = presenter;
            return refusal;
        }

        [Fact]
        public void AValidCacheFolderIsSavedAfterTheWarning()
        {
            using (var fixture = new HostFixture())
            {
                string cache = Directory.CreateDirectory(Path.Combine(fixture.DataFolder, "MyCache")).FullName;

                // No answer is queued, so the warning is answered by the fixture's default. The
                // asserts below need that default to let the save go through.
                EnterCachePath(fixture, cache);

                Assert.Contains("TcCacheGatewayPathUpdateWarning", fixture.MessageIds);
                Assert.Equal(cache, fixture.Host.Settings.GetValue<string>(CachePath));
                // Only after connecting do new items take their project path from the saved cache
                // folder, under its "TC" subfolder.
                Behind.Connect(fixture, "anna");
                Assert.StartsWith(Path.Combine(cache, "TC"), fixture.NewItem("Plant").Persistence.ProjectPath);
            }
        }

        [Fact]
        public void CancellingTheWarningRollsTheFolderBack()
        {
            using (var fixture = new HostFixture())
            {
                string cache = Directory.CreateDirectory(Path.Combine(fixture.DataFolder, "MyCache")).FullName;
                // Cancel is the answer to the update warning. The setting must then go back to the
                // default project directory.
                fixture.Answers.Enqueue(ConfirmationResult.Cancel);

                EnterCachePath(fixture, cache);

                Assert.Contains("TcCacheGatewayPathUpdateWarning", fixture.MessageIds);
                Assert.Equal(fixture.Host.Settings.GetValue<string>("_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY"), fixture.Host.Settings.GetValue<string>(CachePath));
            }
        }

        [Fact]
        public void AMissingFolderIsRefused()
        {
            using (var fixture = new HostFixture())
            {
                string missing = Path.Combine(fixture.DataFolder, "Missing");

                // The folder is never created. The refusal text is compared exactly, including the
                // quoted full path.
                Assert.Equal("The path '" + missing + "' is not valid. Enter the full path of an existing folder.", EnterCachePath(fixture, missing));

                // The path is refused before the update warning would be shown.
                Assert.DoesNotContain("TcCacheGatewayPathUpdateWarning", fixture.MessageIds);
                Assert.Equal(fixture.Host.Settings.GetValue<string>("_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY"), fixture.Host.Settings.GetValue<string>(CachePath));
            }
        }
    }
}
