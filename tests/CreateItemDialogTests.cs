using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.TcGateway.Basic;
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

        [Fact]
        public void TheAdditionalPropertiesGridReportsARequiredValueOnceAndSendsDatesInTheFixedFormat()
        {
            using (var fixture = new HostFixture())
            {
                var properties = new TcAdditionalProperties { Name = "T4TiaMachineProject", DisplayName = "Machine data", PropertyMappingLevel = TcPropertyMappingLevel.Root };
                properties.MappedPropertiesList.Add(new TcProperty { Name = "t4_Customer", DisplayName = "Customer", PropertyType = TcMappedAttributeType.STRING, IsRequired = true, MaxFieldLength = 32 });
                properties.MappedPropertiesList.Add(new TcProperty { Name = "t4_Delivery", DisplayName = "Delivery date", PropertyType = TcMappedAttributeType.DATE });
                Type gridType = Assembly.Load("Siemens.Automation.TcGateway.Ui").GetType("Siemens.Automation.TcGateway.Ui.CustomPropertyUserControlGrid");
                object grid = Activator.CreateInstance(gridType);
                Behind.Invoke(grid, "CreateGridUserControl", new List<ITcAdditionalProperties> { properties }, fixture.Host.Context, true, new TcGatewayCommonUtils(), false);
                var rows = (BrowsableCollection)gridType.GetField("m_BrowsablePropertyContainerCollection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
                var customer = (IPropertyContainer)rows[1];
                int changes = 0;
                customer.GetType().GetEvent("RequiredValuePropertyChanged").AddEventHandler(customer, new EventHandler((sender, e) => changes++));
                for (int read = 0; read < 3; read++) Assert.NotNull(customer["CustomPropertyPropertyValue"]);
                customer["CustomPropertyPropertyValue"].PropertyValue = "Acme";
                var delivery = new DateTime(2030, 5, 1, 8, 30, 0);
                ((IPropertyContainer)rows[2])["CustomPropertyPropertyValue"].PropertyValue = delivery;
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                var dottedTime = (CultureInfo)CultureInfo.InvariantCulture.Clone();
                dottedTime.DateTimeFormat.TimeSeparator = ".";
                Thread.CurrentThread.CurrentCulture = dottedTime;
                List<ITcAdditionalProperties> values;
                try
                {
                    values = (List<ITcAdditionalProperties>)Behind.Invoke(grid, "GetCustomPropertyGridData");
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                }

                Assert.Equal(1, changes);
                Assert.Equal(delivery.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture), values[0].MappedPropertiesList[1].Value);
            }
        }
    }
}
