/*
 * Component with empty Awake, Start and Update callbacks and no state.
 */
using UnityEngine;

public class ItemMesh : MonoBehaviour
{
	private void Awake()
	{
	}
	private void Start()
	{
	}
	private void Update()
	{
	}
}
