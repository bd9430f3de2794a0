/// <summary>
/// Extension methods on AN_Permission that build the full permission string from the enum member's
/// name and treat a fixed set of four members as normal permissions.
/// </summary>
internal static class AN_PermissionMethods
{
    public static string GetFullName(this AN_Permission permission)
    {
        // Converting the enum to a string gives the member name, so INTERNET yields
        // "android.permission.INTERNET".
        return "android.permission." + permission;
    }

    public static bool IsNormalPermission(this AN_Permission permission)
    {
        switch (permission)
        {
            case AN_Permission.ACCESS_NETWORK_STATE:
            case AN_Permission.ACCESS_WIFI_STATE:
            case AN_Permission.INTERNET:
            case AN_Permission.WAKE_LOCK:
                return true;
            // Every member not listed above returns false.
            default:
                return false;
        }
    }
}
