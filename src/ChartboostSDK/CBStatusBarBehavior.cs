using UnityEngine;

namespace ChartboostSDK
{
	/// <summary>
	/// Permissions for Chartboost to make calls to custom Java components related to Status Bar manipulation.
	/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Any status bar call is a no-op
		/// </summary>
		Ignore,
		
		/// <summary>
		/// Uses setSystemUiVisibility to make calls to manipulate the status bar.
		/// </summary>
		RespectButtons,
		
		/// <summary>
		/// Directly calls set and clearFlags for WindowManager.LayoutParams that manipulates the status bar.
		/// </summary>
		Respect
	}
}
