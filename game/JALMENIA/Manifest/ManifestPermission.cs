/*
 * Matches AN_Permission member for member, so both enums share values 0 through 6.
 */
namespace JALMENIA.Manifest {
	
	public enum ManifestPermission {
		
		ACCESS_NETWORK_STATE,
		ACCESS_WIFI_STATE,
		INTERNET,
		WAKE_LOCK,
		READ_EXTERNAL_STORAGE,
		WRITE_EXTERNAL_STORAGE,
		UNDEFINED
	}
}
