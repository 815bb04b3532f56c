using UnityEngine;

namespace ChartboostSDK
{
	/// <summary>
	/// Errors that can occur when a click is handled.
	/// </summary>
	public enum CBClickError
	{
		/// <summary>
		/// Specified URI was invalid.
		/// </summary>
		UriInvalid,
		
		/// <summary>
		/// Specified URI was unrecognized by the device.
		/// </summary>
		UriUnrecognized,
		
		/// <summary>
		/// Age gate failure for any implementing advertiser with dangerous content.
		/// </summary>
		AgeGateFailure,
		
		/// <summary>
		/// Internal error.
		/// </summary>
		Internal
	}
}
