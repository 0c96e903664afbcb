using UnityEngine;

//------------------------------------------------------------------------------
// TrackRoad	: Make TrackRoad Information : holds texture coord
//
public class TrackRoad : MonoBehaviour
{
	/// <summary>
	/// Texture layout for one track, read and cached by TrackMaterialFactory.
	/// </summary>
	public TrackMaterial data;
}
