// Stand-in for the Android Native plugin's licence check: always answers NOT_LICENSED (on the
// next frame); it never grants a licence.
using System;
using UnityEngine;
using SA.Common.Pattern;

public enum AN_LicenseStatusCode { LICENSED, NOT_LICENSED, ERROR }

public class AN_LicenseRequestResult {
	public AN_LicenseStatusCode Status;
}

public class AndroidNativeSettings {
	static AndroidNativeSettings instance;
	public static AndroidNativeSettings Instance {
		get { if (instance == null) instance = new AndroidNativeSettings(); return instance; }
	}
	public string base64EncodedPublicKey = "";
}

public class AN_LicenseManager : Singleton<AN_LicenseManager> {
	public static event Action<AN_LicenseRequestResult> OnLicenseRequestResult;

	public void StartLicenseRequest(string base64PublicKey) {
		// base64PublicKey is ignored, whereas the real check uses it to verify the licence answer.
		AndroidNativeStandIn.Later(() => {
			EngineHost.Log("Licence check: NOT_LICENSED");
			AN_LicenseRequestResult result = new AN_LicenseRequestResult();
			result.Status = AN_LicenseStatusCode.NOT_LICENSED;
			if (OnLicenseRequestResult != null) OnLicenseRequestResult(result);
		});
	}

	internal static void ResetState() {
		OnLicenseRequestResult = null;
	}
}
