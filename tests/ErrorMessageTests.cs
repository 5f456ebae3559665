using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Ui;
using Xunit;

namespace TcGateway.Tests
{
    public class ErrorMessageTests
    {
        [Fact]
        public void AUserExceptionIsShownWithItsOwnTextAndAnInnerSystemErrorAsDetails()
        {
            using (var fixture = new HostFixture())
            {
                // The type is loaded by name from the UI assembly. CreateInstance with true also
                // accepts a non-public parameterless constructor.
                Type helperType = Assembly.Load("Siemens.Automation.TcGateway.Ui").GetType("Siemens.Automation.TcGateway.Ui.TcGatewayFeebackMessagesHelper");
                var helper = (ITcGatewayFeebackMessagesHelper)Activator.CreateInstance(helperType, true);

                Assert.True(helper.DisplayMessageBox(fixture.Host.Feedback, null, new UserException("Siemens.Automation.Host", "OpenFailed", "Plant.hprj"), "Open"));
                FeedbackEntry plain = fixture.Host.Feedback.Entries.Last();
                Assert.Equal("Plant.hprj could not be opened.", plain.Text);

                // An inner exception does not change the message id, which stays the user
                // exception's own. The inner message appears as the first data value of the
                // entry's message cell.
                var withInner = new UserException("Siemens.Automation.Host", "OpenFailed", new IOException("The disk is full."));
                Assert.True(helper.DisplayMessageBox(fixture.Host.Feedback, null, withInner, "Open"));
                FeedbackEntry detailed = fixture.Host.Feedback.Entries.Last();
                Assert.Equal("OpenFailed", detailed.Message.MessageId);
                Assert.Equal("The disk is full.", ((MessageCellUIDlc)detailed.Cell).Data[0]);
            }
        }
    }
}
