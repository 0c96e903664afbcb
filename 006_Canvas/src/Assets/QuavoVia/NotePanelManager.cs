/*
 * Enums giving the source and reason passed to UIInf.showNotePanel; NOTE_REASON has one member.
 */
using UnityEngine;

public enum NOTE_FROM
{
	GET_CD_KEY,
	OPEN_RANK,
	GET_RANK_DATA,
	OPEN_GAME_CENTER,

}

public enum NOTE_REASON
{
	NO_NET,


}
