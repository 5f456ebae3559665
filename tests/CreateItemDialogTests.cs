using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.FrameApplication;
using Xunit;

namespace TcGateway.Tests
{
    public class CreateItemDialogTests
    {
        [Fact]
        public void TheDialogProposesNameTypesAndIdsAndKeepsOkForRequiredValues()
        {
            using (var fixture = new HostFixture())
            {
                Behind.Connect(fixture, "anna");
                var source = fixture.New("Plant");
                string name = null, types = null, itemId = null, revisionId = null;
                bool idLocked = false, okWithRequiredBlank = true, okAfterSwitchBack = false, openAfterBadName = false;

                fixture.Run("Versioning.ContextMenu.CreateItem", source, dialog =>
                {
                    name = HostFixture.Find(dialog, "txtItemName").Text;
                    var typeBox = (ComboBox)HostFixture.Find(dialog, "comboBoxTeamCenterType");
                    types = string.Join(",", typeBox.Items.Cast<object>());
                    Button assign = HostFixture.Descendants(dialog.ViewControl).OfType<Button>().First(b => b.AccessibleName == "Assign");
                    assign.PerformClick();
                    itemId = HostFixture.Find(dialog, "txtItemId").Text;
                    revisionId = HostFixture.Find(dialog, "txtRevisionId").Text;
                    idLocked = ((TextBox)HostFixture.Find(dialog, "txtItemId")).ReadOnly || !HostFixture.Find(dialog, "txtItemId").Enabled;

                    typeBox.SelectedItem = typeBox.Items.Cast<object>().First(i => i.ToString() == "Machine project");
                    okWithRequiredBlank = dialog.DialogButtons[0].ButtonEnabled;
                    typeBox.SelectedItem = typeBox.Items.Cast<object>().First(i => i.ToString() == "Automation project");
                    okAfterSwitchBack = dialog.DialogButtons[0].ButtonEnabled;

                    HostFixture.Find(dialog, "txtItemName").Text = "bad;name";
                    dialog.Press("OK");
                    openAfterBadName = dialog.Visible && dialog.DialogResult != DialogResult.OK;
                    dialog.Press("Cancel");
                });

                Assert.Equal("Plant", name);
                Assert.Contains("Automation project", types);
                Assert.Contains("Machine project", types);
                Assert.False(string.IsNullOrEmpty(itemId));
                Assert.Equal("A", revisionId);
                Assert.True(idLocked);
                Assert.False(okWithRequiredBlank);
                Assert.True(okAfterSwitchBack);
                Assert.True(openAfterBadName);
                Assert.DoesNotContain("ProjectCreationSuccess", fixture.MessageIds);
                Assert.Null(fixture.Open().GetExpandoAttribute("ItemId"));
            }
        }

    }
}
