/*
 * Serializable record of a user's nickname, id, score and rank, plus a mySelf flag; LogShow prints
 * these fields.
 */
using UnityEngine;

[System.Serializable]
public class AldeniaUserInfo {

    public string nickName = "--";
    public string userId = "";
    public string score = "0";
    public int rank = 0;
    public bool mySelf = false;

    public void LogShow() {
	Debug.Log("nickName:" + nickName + " userId:" + userId + " rank:" + rank + " score:" + score);
    }

}
