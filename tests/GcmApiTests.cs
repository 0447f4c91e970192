/*
 * Exercises the Mediator's event relay through the native GCM raise functions, and checks
 * Converter's code names and UnitsUserScalar's debug text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GALRILOR.GcmApi;
using Xunit;

public class GcmApiTests
{
    [DllImport("GCM", CharSet = CharSet.Unicode)]
    private static extern void GCM_RaiseStatusMessage(string message, uint lvl);

    [DllImport("GCM", CharSet = CharSet.Unicode)]
    private static extern void GCM_RaiseStatusClient(string message, uint lvl);

    [DllImport("GCM")]
    private static extern void GCM_RaiseCommsState(int state);

    [Fact]
    public void MediatorRelaysDebugMessagesAndGcmEventsButDropsFatalOnes()
    {
        var received = new List<string>();
        // Events are collected only inside the using block; the list is checked after the Mediator
        // is disposed.
        using (var mediator = new Mediator())
        {
            mediator.DEBUG_MsgReceived += received.Add;
            mediator.SendDebugMessage("debug");
            GCM_RaiseStatusMessage("status", 0);
            GCM_RaiseStatusMessage("fatal status", (uint)GCM_MESSAGE_LEVEL.GCM_FATAL);
            GCM_RaiseStatusClient("client", 1);
            GCM_RaiseStatusClient("fatal client", (uint)GCM_MESSAGE_LEVEL.GCM_FATAL);
            GCM_RaiseCommsState(2);
        }
        // Expected order follows the calls: each GCM event gets its source name and a tab as
        // prefix, and both fatal-level messages are absent.
        Assert.Equal(new[]
        {
            "debug",
            "StatusMessage:\tstatus",
            "StatusClient:\tclient",
            "ECUCommsState:\tGCM_CommsState_Online, Connection established"
        }, received);
    }

    [Fact]
    public void ConverterNamesKnownCodesAndRejectsUnknownOnes()
    {
        Assert.Equal("IncorrectEcu", Converter.GCMErrorToString(8));
        // Comms state 3 maps to the offline text, and 2, raised above, maps to the online text.
        Assert.Equal("GCM_CommsState_Offline, Connection not established", Converter.GCMCommsStateToString(3));
        // Error code 11 and comms state 5 are outside the known sets and raise ArgumentException.
        Assert.Throws<ArgumentException>(() => Converter.GCMErrorToString(11));
        Assert.Throws<ArgumentException>(() => Converter.GCMCommsStateToString(5));
    }

    [Fact]
    public void UnitsUserScalarDescribesItself()
    {
        var scalar = new UnitsUserScalar("Boost", "kPa", 2, 40);
        Assert.Equal("UnitsScalar name: Boost, kPa, m:2, c:40", scalar.ToDebugString());
    }
}
