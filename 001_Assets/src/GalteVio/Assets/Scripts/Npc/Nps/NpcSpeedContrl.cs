/*
 * Plays an NPC's speed schedule: each entry sets the AvatarFlags engine multiplier for its
 * duration, then the next entry takes over until the list ends. It also copies roadSite to
 * NpcAvatarInput whenever the two differ.
 */
using UnityEngine;
using Common.VO;

public class NpcSpeedContrl : MonoBehaviour
{
    public int npcSpeedIndex = 0;
    public bool isEnd = false;

    public NpcIALevel npcIALevel;
    public float roadSite;
    public NpcSpeedVO npcSpeedVO;
    public float npcSpeedTimeCurr;

    private AvatarFlags flags;


    private NpcAvatarInput npcInput;
    // Use this for initialization
    void Awake()
    {
        flags = GetComponent<AvatarFlags>();
        npcInput = GetComponent<NpcAvatarInput>();
    }

    /// <summary>
    /// Index 0 is read at once, so the schedule needs at least one entry.
    /// </summary>
    public void InitSpeedItem(NpcSpeedVO vo)
    {
        npcSpeedVO = vo;
        flags.engineSpeedMultiplier = 1;

        npcSpeedIndex = 0;
        SetSpeedItem();
    }

    public NpcIALevel GetNpcIALevel()
    {
        return npcIALevel;
    }

    private void SetSpeedItem()
    {
        npcSpeedTimeCurr = npcSpeedVO.speedTimeData[npcSpeedIndex].time;
        flags.engineSpeedMultiplier = npcSpeedVO.speedTimeData[npcSpeedIndex].multiplier;

    }

    void Update()
    {
        if (PauseManager.Pause || isEnd)
            return;

        npcSpeedTimeCurr -= Time.deltaTime;

        // Leftover negative time is dropped, the last multiplier stays after isEnd, and the early
        // return then also stops the roadSite copy.
        if (npcSpeedTimeCurr <= 0)
        {
            npcSpeedIndex++;

            if (npcSpeedIndex < npcSpeedVO.speedTimeData.Length)
            {
                SetSpeedItem();
            }
            else
            {
                isEnd = true;
            }

        }

        if (npcInput != null && npcInput.roadSite != roadSite)
        {
            npcInput.roadSite = roadSite;
        }

    }

}
