/*
 * Lists seven permission names; an unset value defaults to ACCESS_NETWORK_STATE, not UNDEFINED.
 */
using UnityEngine;

public enum AN_Permission {


	ACCESS_NETWORK_STATE,
	ACCESS_WIFI_STATE,
	INTERNET,
	WAKE_LOCK,
	READ_EXTERNAL_STORAGE,
	WRITE_EXTERNAL_STORAGE,
	UNDEFINED
}
