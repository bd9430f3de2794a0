/*
 * Extension methods for ManifestPermission that build its full Android permission name and flag
 * four listed permissions as normal.
 */
namespace JALMENIA.Manifest
{
	static class ManifestPermissionMethods
	{

		public static string GetFullName(this ManifestPermission permission) {
			// ToString gives the member name, so INTERNET becomes android.permission.INTERNET.
			return "android.permission." + permission.ToString ();
		}

		public static bool IsNormalPermission(this ManifestPermission permission) {
			switch (permission) {
			case ManifestPermission.ACCESS_NETWORK_STATE:
			case ManifestPermission.ACCESS_WIFI_STATE:
			case ManifestPermission.INTERNET:
			case ManifestPermission.WAKE_LOCK:
				return true;
			}


			// Any permission not listed above counts as not normal.
			return false;
		}
	}
}
