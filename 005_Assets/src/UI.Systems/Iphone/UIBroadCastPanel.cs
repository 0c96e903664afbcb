/*
 * Deactivates its own GameObject whenever OnPlayEnd is invoked.
 */
using UnityEngine;

public class UIBroadCastPanel : BaseTweenView {
    #region Common Tween Event
    private void OnPlayEnd()
	{
		this.gameObject.SetActive(false);
	}
    #endregion
}
