using System.Linq;
using Siemens.Automation.CommonServices;
using Xunit;

namespace TcGateway.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void ConnectFromTheMenuEndsAtTheLicenceRefusal()
        {
            using (var fixture = new HostFixture())
            {
                var host = fixture.Host;
                Assert.True(host.IsEnabled("TcGateway.Menu.Connect"));
                Assert.False(host.IsEnabled("TcGateway.Menu.Disconnect"));
                Assert.False(host.IsEnabled("TcGateway.Menu.SearchAndOpenProject"));
                Assert.False(host.IsEnabled("TcGateway.Menu.SearchAndOpenLibrary"));

                Assert.Equal(CommandReturnCodes.Success, host.Execute("TcGateway.Menu.Connect").ReturnCode);

                Assert.Equal("LicenseMissing", fixture.MessageIds.First());
                Assert.Contains("TcGatewayToolBarConnectionIconDisconnectedTooltipInfo", fixture.MessageIds);
                Assert.Equal(new[] { "Siemens.Automation.TcGateway.StatusServerDisconnected" }, host.StatusBar.ShownIcons.ToArray());
                Assert.True(host.IsEnabled("TcGateway.Menu.Connect"));
            }
        }
    }
}
