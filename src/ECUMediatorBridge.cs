/*
 * Hands three Mediator methods to the native GCM library as callbacks for status messages, client
 * messages and ECU comms-state changes. The delegates are held in instance fields so they stay
 * reachable from managed code while native code may still call them through the registered
 * pointers.
 */
using System.Runtime.InteropServices;

namespace GALRILOR.GcmApi
{
    public enum GCM_MESSAGE_LEVEL : uint
    {
        GCM_FATAL = 3
    }

    public struct GCM_Ecu
    {
    }

    internal sealed unsafe class ECUMediatorBridge
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void MessageCallback(char* message, uint lvl);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void CommsStateCallback(GCM_Ecu* ecu, int state);

        [DllImport("GCM", CallingConvention = CallingConvention.Cdecl)]
        private static extern void GCM_SetCallbacks(MessageCallback statusMessage, MessageCallback statusClient, CommsStateCallback commsStateChanged);

        private readonly MessageCallback _statusMessage;
        private readonly MessageCallback _statusClient;
        private readonly CommsStateCallback _commsStateChanged;

        public ECUMediatorBridge(Mediator mediator)
        {
            _statusMessage = mediator.StatusMessage;
            _statusClient = mediator.StatusClient;
            _commsStateChanged = mediator.OnEcuCommsStateChanged;
            GCM_SetCallbacks(_statusMessage, _statusClient, _commsStateChanged);
        }
    }
}
