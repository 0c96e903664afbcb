// Stand-in for NGUI's text input field (the NGUI package is not to be had here): it keeps the text typed into it
// (the host sets value as a player's typing would).
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string value = "";
}
