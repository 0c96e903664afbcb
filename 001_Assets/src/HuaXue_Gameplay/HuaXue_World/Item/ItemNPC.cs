/*
 * Track item that, when the player touches it, asks NpcManager to spawn an NPC at its transform.
 * It configures that NPC's speed controller from serialized level data and returns itself to the
 * item pool. The NPC type is either fixed or picked at random from a comma-separated list,
 * avoiding the type that matches the player's active vehicle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemNPC : BaseItem {

    [DataSerializable] NpcType npcType = NpcType.none;
	[DataSerializable] string randomNpcType;
    [DataSerializable]private string speedId = "0";
    [DataSerializable] public NpcIALevel npcIALevel = NpcIALevel.Default;
	[DataSerializable] public float roadSite = 0;

	List<NpcType> typeList = new List<NpcType>();
    public override void Serialize(DataSerializer dataSerializer)
    {
        base.Serialize(dataSerializer);
        dataSerializer.Serialize("npcType", ref npcType);
		dataSerializer.Serialize("randomNpcType", ref randomNpcType);
		dataSerializer.Serialize("npcIALevel", ref npcIALevel);
        dataSerializer.Serialize("speedId", ref speedId);
		dataSerializer.Serialize("roadSite", ref roadSite);
    }
    protected override void OnHitByAvatar(Avatar avatar, Collider collider)
    {
        if (avatar.IsPlayer)
        {
            NpcAvatar npc = NpcManager.Instance.AddNpc(trans,GetNpcType(avatar));
            if (npc)
            {
                SetNpcAvatar(npc);
            }

            ReturnToPool ();
        }
    }

    protected NpcType GetNpcType(Avatar avatar){
        NpcType playerNpcType = avatar.GetActiveVehicleToNpcType ();
		if (npcType == NpcType.none) {
			// A list with no comma yields none, so a random pick needs at least two entries.
			if (randomNpcType.IndexOf (",") == -1) {
				return NpcType.none;
			} else {
				typeList.Clear ();
				NpcType tempType = NpcType.none;
				string[] tempArr = randomNpcType.Split (',');
				if (playerNpcType == NpcType.none) {
					string tempStr = tempArr [UnityEngine.Random.Range (0, tempArr.Length)];
					int tempInt = int.Parse (tempStr);
					tempType = (NpcType)tempInt;
				} else {
					// E.g. "1,2,3" with player type 2 collects 1 and 3. If every entry matches,
					// the last parsed type is returned.
					for (int i = 0; i < tempArr.Length; i++) {
						tempType =  (NpcType)int.Parse (tempArr [i]);
						if (tempType != playerNpcType) {
							typeList.Add (tempType);
						}
					}
					if (typeList.Count > 0) {
						tempType = typeList [UnityEngine.Random.Range (0, typeList.Count)];
					}
				}
				return tempType;
			}
		} else {
				// A fixed type that matches the player's vehicle type gives none.
				if (playerNpcType != npcType) {
					return npcType;
				} else {
					return NpcType.none;
				}
		}
    }

    protected void SetNpcAvatar(NpcAvatar npc){
        
        NpcSpeedContrl sc = npc.GetComponent<NpcSpeedContrl>();
        if (sc)
        {
			string tempStr;
			// "3,5" picks one of the two ids at random; a single id is used as is.
			if (speedId.IndexOf (",") == -1) {
				tempStr = speedId;
			} else {
				string[] tempArr = speedId.Split (',');
				tempStr = tempArr[UnityEngine.Random.Range (0, tempArr.Length)];
			}
            sc.npcIALevel= npcIALevel;
			sc.roadSite = roadSite;
            sc.InitSpeedItem(NpcManager.Instance.GetNpcSpeedData(int.Parse(tempStr)));
        }
    }
}
