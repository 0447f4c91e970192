/* Stand-in for the vendor's GCM library: keeps the callbacks and lets a caller play the ECU's part. */
typedef void (*gcm_message_cb)(const unsigned short *message, unsigned lvl);
typedef void (*gcm_comms_cb)(void *ecu, int state);

static gcm_message_cb status_message;
static gcm_message_cb status_client;
static gcm_comms_cb comms_state_changed;
static int ecu;

void GCM_SetCallbacks(gcm_message_cb message, gcm_message_cb client, gcm_comms_cb comms)
{
    status_message = message;
    status_client = client;
    comms_state_changed = comms;
}

void GCM_RaiseStatusMessage(const unsigned short *message, unsigned lvl)
{
    status_message(message, lvl);
}

void GCM_RaiseStatusClient(const unsigned short *message, unsigned lvl)
{
    status_client(message, lvl);
}

void GCM_RaiseCommsState(int state)
{
    comms_state_changed(&ecu, state);
}
