/*
 * Runs the GCM wrapper end to end: a Mediator prints its debug events while native raise calls
 * feed it status, client and comms-state events, then converter and scalar output is printed.
 */
#:project ../src/GALRILOR.GcmApi.csproj
using System;
using System.Runtime.InteropServices;
using GALRILOR.GcmApi;

using (var mediator = new Mediator())
{
    mediator.DEBUG_MsgReceived += Console.WriteLine;
    mediator.SendDebugMessage("Mediator ready");
    GCM_RaiseStatusMessage("ECU found", 0);
    GCM_RaiseStatusClient("Client attached", 0);
    // Level 3 is fatal, and the test expects such messages not to reach the handler.
    GCM_RaiseStatusMessage("Fatal: not shown", (uint)GCM_MESSAGE_LEVEL.GCM_FATAL);
    GCM_RaiseCommsState(2);
}

Console.WriteLine(Converter.GCMErrorToString(8));
Console.WriteLine(new UnitsUserScalar("Boost", "kPa", 2, 40).ToDebugString());

[DllImport("GCM", CharSet = CharSet.Unicode)]
static extern void GCM_RaiseStatusMessage(string message, uint lvl);

[DllImport("GCM", CharSet = CharSet.Unicode)]
static extern void GCM_RaiseStatusClient(string message, uint lvl);

[DllImport("GCM")]
static extern void GCM_RaiseCommsState(int state);
