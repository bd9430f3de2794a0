// Stand-in for the OneSignal push-notification SDK: no device registers and nothing is sent.
// Initialising records the app id.
public class OneSignal
{
    /// <summary>The app id of the last initialisation, or null.</summary>
    public static string appId;
    readonly string startedId;

    OneSignal(string id) { startedId = id; }

    public static OneSignal StartInit(string appId, string googleProjectNumber)
    {
        return new OneSignal(appId);
    }

    public void EndInit() { appId = startedId; }
}
