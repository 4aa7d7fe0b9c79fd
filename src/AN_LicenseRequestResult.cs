using UnityEngine;

/// <summary>
/// Numbers are explicit, so reordering members keeps them. RESULT_LICENSED is 0 and the default.
/// </summary>
public enum AN_LicenseRequestResult {
	RESULT_LICENSED = 0,           //0x00000000 
	RESULT_RETRY = 1,              //0x00000001 
	RESULT_NOT_LICENSED = 2,       //0x00000002 
	ERROR_CHECK_IN_PROGRESS = 3,    //0x00000003 
	ERROR_INVALID_PACKAGE_NAME = 4, //0x00000004 
	ERROR_INVALID_PUBLIC_KEY = 5,   //0x00000005 
	ERROR_MISSING_PERMISSION = 6,   //0x00000006 
	ERROR_NON_MATCHING_UID = 7,     //0x00000007 
	ERROR_NOT_MARKET_MANAGED = 8,   //0x00000008 
	ERROR_UNKNOWN = 9,              //0x00000009 
}
