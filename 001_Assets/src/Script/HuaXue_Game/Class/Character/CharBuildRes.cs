/*
 * Holds the prefabs that CharBuilder reads from the same GameObject; on Start the effects
 * container prefab is cleared unless quality is STANDARD, so no effects container gets built.
 */
using UnityEngine;

public class CharBuildRes : MonoBehaviour
{
    public GameObject   shadowPrefab    =   null;
    public GameObject   warpBoltPrefab  =   null;
    public GameObject   fxContainerPrefab   =   null;
    public GameObject   playerBasePrefab =   null;
    public GameObject   ghostBasePrefab =   null;
	// Use this for initialization
	void Start () 
    {
		// Outside STANDARD quality the prefab becomes null, and CharBuilder.BuildAvatarEffects
		// then skips the effects container.
		if(QualityManager.GetQuality() != Quality.STANDARD)
		{
			fxContainerPrefab	=	null;
		}
	}
}
