/*
 * Turns GCM numeric error and comms-state codes into readable text, and relays status callbacks as
 * debug strings. A Mediator builds an ECUMediatorBridge with itself as owner. The bridge calls the
 * internal status and comms-state methods with native pointers. Each method turns its input into a
 * prefixed string and raises it synchronously through DEBUG_MsgReceived, on whatever thread made
 * the callback. UnitsUserScalar is an immutable record of a named scale and offset.
 */
using System;

namespace GALRILOR.GcmApi
{
    public static class Converter
    {
        /// <summary>
        /// Codes 0 to 10 map to names. Any other value throws ArgumentException; for example, 11
        /// throws with the message "err unknown: 11".
        /// </summary>
        public static string GCMErrorToString(int err)
        {
            string res = "unknown";
            switch (err)
            {
                case 0: res = "OK"; break;
                case 1: res = "FileNotFound"; break;
                case 2: res = "FileRead"; break;
                case 3: res = "FileReadOnly"; break;
                case 4: res = "FileWrite"; break;
                case 5: res = "InvalidPath"; break;
                case 6: res = "FileVersionNotSupported"; break;
                case 7: res = "InvalidParameter"; break;
                case 8: res = "IncorrectEcu"; break;
                case 9: res = "NoGinFile"; break;
                case 10: res = "Failed"; break;
                default: throw new ArgumentException(string.Format("err unknown: {0}", err));
            }
            return res;
        }

        /// <summary>
        /// Codes 0 to 4 map to a state name plus a short description. Any other value, such as 5,
        /// throws ArgumentException instead of returning text.
        /// </summary>
        public static string GCMCommsStateToString(int stat)
        {
            string res = "unknown";
            switch (stat)
            {
                case 0: res = "GCM_CommsState_Disconnected, No comms in progress"; break;
                case 1: res = "GCM_CommsState_Connecting, Establishing connection"; break;
                case 2: res = "GCM_CommsState_Online, Connection established"; break;
                case 3: res = "GCM_CommsState_Offline, Connection not established"; break;
                case 4: res = "GCM_CommsState_BadComms, Online, but waiting for COMOK or verify errors"; break;
                default: throw new ArgumentException(string.Format("state max or unknown: {0}", stat));
            }
            return res;
        }
    }

    #region Structures to survive the managing process
    /// <summary>
    /// Scale (m) and offset (c) are fixed at construction, since the class exposes only getters.
    /// </summary>
    public class UnitsUserScalar
    {
        string _usName;
        string _unitsStr;

        double _scalar;
        double _offset;

        #region Accessors
        public string UserScalarName
        {
            get { return _usName; }
        }

        public string UnitsString
        {
            get { return _unitsStr; }
        }

        public double Scalar
        {
            get { return _scalar; }
        }

        public double Offset
        {
            get { return _offset; }
        }
        #endregion

        public UnitsUserScalar(string usName, string unitsString, double scalar, double offset)
        {
            _usName = usName;
            _unitsStr = unitsString;
            _scalar = scalar;
            _offset = offset;
        }

        public string ToDebugString()
        {
            return string.Format("UnitsScalar name: {0}, {1}, m:{2}, c:{3}", this._usName, this._unitsStr, this._scalar, this._offset);
        }

    }
    #endregion

    public sealed class Mediator : IDisposable
    {
        private ECUMediatorBridge _bridge;

        public Mediator()
        {
            // The bridge is given this instance so that its native callbacks can reach the
            // internal methods below.
            this._bridge = new ECUMediatorBridge(this);
        }

        #region Events
        public event Action<string> DEBUG_MsgReceived;

        public void SendDebugMessage(string message)
        {
            // The delegate is copied first, so an unsubscribe on another thread between the null
            // check and the call can't cause a NullReferenceException.
            Action<string> handler = this.DEBUG_MsgReceived;
            if (handler != null) handler(message);
        }
        #endregion


        #region Bridge functions to GCM events
        unsafe internal void StatusMessage(char* message, uint lvl)
        {
            // Messages at GCM_FATAL level are dropped here and never reach subscribers.
            if (lvl != (uint)GCM_MESSAGE_LEVEL.GCM_FATAL)
            {
                // The string(char*) constructor reads up to the first null character, so message
                // must point to a null-terminated UTF-16 buffer.
                string s = "StatusMessage:\t" + new string(message);
                Action<string> handler = this.DEBUG_MsgReceived;
                if (handler != null)
                    handler(s);
            }
        }

        unsafe internal void StatusClient(char* message, uint lvl)
        {
            if (lvl != (uint)GCM_MESSAGE_LEVEL.GCM_FATAL)
            {
                string s = "StatusClient:\t" + new string(message);
                Action<string> handler = this.DEBUG_MsgReceived;
                if (handler != null)
                    handler(s);
            }
        }

        unsafe internal void OnEcuCommsStateChanged(GCM_Ecu* ecu, int state)
        {
            // An unknown state makes the converter throw, so the ArgumentException leaves this
            // callback and propagates to the bridge that called it.
            string s = "ECUCommsState:\t" + Converter.GCMCommsStateToString(state);
            Action<string> handler = this.DEBUG_MsgReceived;
            if (handler != null)
                handler(s);
        }

        #endregion

        protected void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
