/*
 * Draws one level node on the level map. InitLevel stores the highest reached level, then shows
 * the model and rotating icon for the level's skyInd with locked or unlocked materials, writes the
 * level number and shows the earned stars. SetStarMovie replays stars when the stored star count
 * exceeds UILocalData.preStars, hiding them and invoking ShowNewStars after LevelView's delay.
 */
using UnityEngine;
using System.Collections.Generic;



public class LevelViewItem : MonoBehaviour {

    [HideInInspector]
    public int levelInd;
    public UILabel levelName;
    public LevelViewItemModel[] modelList;
    public GameObject[] rotIconList;
    public GameObject[] starList;
    public GameObject[] starBackList;
    public Material diZuoLockMat;
    public Material diZuoUnLockMat;
    public GameObject[] starParticle;
    private TweenScale[] tweenList;
    public GameObject levelObj;

    public void InitLevel(int ind, string levelNameTag,int levelMaxVal) {
        // Assigned first because SetIcon and SetStar both read it.
        levelMax = levelMaxVal;
        levelInd = ind;
        DataLevelVO dataLevelVO = DataCenter.GetDataLevel(levelInd);
        SetIcon(dataLevelVO.skyInd);
        SetLevelInd(ind,levelNameTag);

        SetStar(DataItemCenter.GetLevelStar(ind));
    }
    int listInd = 0;
    int levelMax = 0;
    private void SetIcon(int skyInd)
    {
        for (int i = 0; i < modelList.Length; i++)
        {
            modelList[i].modelList.SetActive(i == skyInd);
            rotIconList[i].SetActive(i == skyInd);
            // A level is locked when it is more than one past levelMax: with levelMax 4, level 5
            // is unlocked and level 6 locked. LockMat and UnLockMat are matched to childModelList
            // by index, so they need at least as many entries, and rotIconList needs as many as
            // modelList.
            if (levelInd > levelMax +1)
            {
                modelList[i].modelList.renderer.material = diZuoLockMat;
                for (int j = 0; j < modelList[i].childModelList.Length; j++)
                {
                    modelList[i].childModelList[j].renderer.material = modelList[i].LockMat[j];
                }
            }
            else
            {
                modelList[i].modelList.renderer.material = diZuoUnLockMat;
                for (int j = 0; j < modelList[i].childModelList.Length; j++)
                {
                    modelList[i].childModelList[j].renderer.material = modelList[i].UnLockMat[j];
                }
            }
        }
        // Remembered so SetIconRotate turns the icon that is currently shown.
        listInd = skyInd;
    }
    public void HideIcon() {
        for (int i = 0; i < modelList.Length; i++)
        {
            modelList[i].modelList.SetActive(false);
            
        }
    }
    public void SetIconRotate(bool ind,Quaternion qua) {
        if (ind)
        {
            rotIconList[listInd].transform.localRotation = qua;
        }
        else {
            rotIconList[listInd].transform.localRotation = Quaternion.identity;
        }
    }

    bool isStarMovieShow = false;

    public int curStarNum1 = 0;
    public int curStarNum2 = 1;
    public int curStarNum3 = 2;

    int curStar = 0;
    /// <summary>
    /// Always handles three stars, so starList and starBackList need at least three entries; backs
    /// show for levels up to levelMax, and star i shows when i &lt; count, so count 2 lights stars
    /// 0 and 1.
    /// </summary>
    public void SetStar(int count)
    {
        for (int i = 0; i < 3; i++)
        {
            starBackList[i].SetActive(levelInd <levelMax+1);
            starList[i].SetActive(i < count);
            
        }
    }
    public void SetStarMovie() {
        isStarMovieShow = true;
        // tweenList exists only after this call, which is why HideStarMovie checks isStarMovieShow
        // first.
        tweenList = new TweenScale[starList.Length];
        for (int i = 0; i < starList.Length; i++)
        {
            
            tweenList[i] = starList[i].GetComponent<TweenScale>();
        }
        int count = DataItemCenter.GetLevelStar(levelInd);
        // With no new stars, the stars stay as SetStar left them.
        if (count <= UILocalData.preStars) return;
        
        for (int i = 0; i < starList.Length; i++)
        {
            starList[i].SetActive(false);
            tweenList[i].SetStartToCurrentValue();
        }
        if (count > UILocalData.preStars) {
            // curStar bounds the indexes the star and particle methods accept.
            curStar = count;
            Invoke("ShowNewStars", LevelView.instance.showStarDelay);
        }
    }

    private int _preStar = 0;
    public void ShowParticleStar(int _num) {
        // Indexes at or above curStar are ignored, so with 2 stars earned, index 2 does nothing.
        if (_num >= curStar)
        {
            return;
        }
        starList[_num].SetActive(true);
        starList[_num].GetComponent<TweenScale>().PlayForward();
        
    }
    public void ShowStarParticle(int _num) {
        if (_num >= curStar)
        {
            return;
        }
        starParticle[_num].SetActive(true);
        starParticle[_num].particleSystem.Play();
    }
    private void ShowNewStars()
    {
        ShowParticleStar(_preStar);
        ShowStarParticle(_preStar);
    }
    public void HideStarMovie() {
        if (!isStarMovieShow) return;
        // Indexes starParticle by the length of tweenList, so starParticle needs as many entries
        // as starList.
        for (int i = 0; i < tweenList.Length; i++)
        {
            tweenList[i].enabled = false;
            starParticle[i].SetActive(false);
        }
    }


    private void SetLevelInd(int ind,string levelNameTag) {
        levelObj.GetComponent<UINum>().SetValue(levelNameTag,ind);
    }
}
/// <summary>
/// Parallel arrays: childModelList[j] takes LockMat[j] when locked and UnLockMat[j] when unlocked.
/// </summary>
[System.Serializable]
public class LevelViewItemModel{
    public GameObject modelList;
    public GameObject[] childModelList;
    public Material[] LockMat;
    public Material[] UnLockMat;
}

public class LevelViewItemSite{
    public int levelId;
    public LevelViewItem item;
    public Vector3 point;
    public LevelViewCupItem cupItem;
    public bool isShow = false;
    public List<Transform> pointList = new List<Transform>();
    public bool cupOpen = false;
}
