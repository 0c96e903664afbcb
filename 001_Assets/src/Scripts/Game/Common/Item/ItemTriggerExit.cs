/*
 * Passes each exit from this trigger by an object carrying an Avatar component to the linked
 * item's ExitByAvatar.
 */
using UnityEngine;

public class ItemTriggerExit : MonoBehaviour {
    public BaseItem item;

	void OnTriggerExit(Collider hit) {
        if (item != null)
        {
            Avatar avatar = hit.GetComponent<Avatar>();
            if (avatar != null){
                item.ExitByAvatar(avatar);
            }
        }
    }
}
