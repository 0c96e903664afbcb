using UnityEngine;

public class SDKLinkUIHandler : MonoBehaviour
{
	/// <summary>
	/// Hides the menu's login prompt only when a MenuView exists.
	/// </summary>
	public void LoginQHSuccess()
	{
		UILocalData.login360 = true;
		if (MenuView.instance)
		{
			MenuView.instance.Hide360Login();
		}
	}
}
