/*
 * Fills one detail card for a role, snowboard or weapon from its data row, its current level row
 * and its first level row. All three refresh methods follow the same steps: the quality mark and
 * name are set and replayed through TweenReset, a corner badge appears when the item is not owned,
 * two attribute rows are drawn as icon lists, and a skill block is filled. They differ only in the
 * skill block: a snowboard shows a fixed skill name, and a weapon keeps its skill icon hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectShowItem : MonoBehaviour
{
	/// <summary>
	/// Prefix for the skill level sprite; a starCount of 3 gives level_2_3.
	/// </summary>
	public string skillLevelFirstName = "level_2_";

	public UISprite gradeMark;

	public UILabel name;

	public UILabel label00;

	public UILabel label01;

	public UILabel label02;

	public List<GameObject> starList;

	public List<GameObject> starGreenList;

	public List<GameObject> speedUpList;

	public List<GameObject> speedUpGreenList;

	public GameObject skill;

	public GameObject skillNo;

	public UISprite skillIcon;

	public UILabel skillName;

	public UISprite skillLevel;

	public UISprite cornerSprite;

	/// <summary>
	/// roleVo supplies the quality, name, id and badge; levelVo supplies the current attributes and
	/// skill; levelFirst supplies only the base counts.
	/// </summary>
	public void RoleRefresh(DataRoleVO roleVo, DataRoleLevelVO levelVo, DataRoleLevelVO levelFirst)
	{
		gradeMark.spriteName = SelectView.qualityToString(roleVo.quality);
		TweenReset(gradeMark.gameObject);
		name.text = roleVo.name;
		// The badge shows only when the count is 0 or below and the global corner-sprite flag is
		// on.
		if (DataItemCenter.GetItemCount(roleVo.id) <= 0 && UILocalData.isCornerSpriteShow)
		{
			cornerSprite.gameObject.SetActive(true);
			cornerSprite.spriteName = roleVo.cornerSpriteName;
		}
		else
		{
			cornerSprite.gameObject.SetActive(false);
		}
		TweenReset(name.gameObject);
		label00.text = levelVo.viewAtt1Name;
		label01.text = levelVo.viewAtt2Name;
		label02.text = "技能";
		// The base row shows the first level's count and the green row the current level's: with a
		// first count of 2, a current count of 4 and five icons, the base shows icons 0 to 1 and
		// the green row icons 0 to 3.
		for (int i = 0; i < starList.Count; i++)
		{
			starList[i].SetActive(levelFirst.viewAtt1CountShort > i);
		}
		for (int j = 0; j < starGreenList.Count; j++)
		{
			starGreenList[j].SetActive(levelVo.viewAtt1CountShort > j);
		}
		// The second attribute uses the same split between first and current level.
		for (int k = 0; k < speedUpList.Count; k++)
		{
			speedUpList[k].SetActive(levelFirst.viewAtt2CountShort > k);
		}
		for (int l = 0; l < speedUpGreenList.Count; l++)
		{
			speedUpGreenList[l].SetActive(levelVo.viewAtt2CountShort > l);
		}
		// Without a skill, the whole skill object is hidden and skillNo is shown; the icon and
		// labels keep their earlier values.
		if (levelVo.viewHasSkill)
		{
			skill.SetActive(true);
			skillNo.gameObject.SetActive(false);
			skillIcon.gameObject.SetActive(true);
			skillIcon.spriteName = levelVo.viewSkillIcon;
			skillName.text = levelVo.viewSkillName;
			skillLevel.spriteName = skillLevelFirstName + levelVo.starCount;
		}
		else
		{
			skill.SetActive(false);
			skillNo.gameObject.SetActive(true);
		}
	}

	public void boardRefresh(DataSnowboardVO boardVo, DataSnowboardLevelVO levelVo, DataSnowboardLevelVO levelFirst)
	{
		gradeMark.spriteName = SelectView.qualityToString(boardVo.quality);
		TweenReset(gradeMark.gameObject);
		name.text = boardVo.name;
		if (DataItemCenter.GetItemCount(boardVo.id) <= 0 && UILocalData.isCornerSpriteShow)
		{
			cornerSprite.gameObject.SetActive(true);
			cornerSprite.spriteName = boardVo.cornerSpriteName;
		}
		else
		{
			cornerSprite.gameObject.SetActive(false);
		}
		TweenReset(name.gameObject);
		label00.text = levelVo.viewAtt1Name;
		label01.text = levelVo.viewAtt2Name;
		label02.text = "技能";
		for (int i = 0; i < starList.Count; i++)
		{
			starList[i].SetActive(levelFirst.viewAtt1CountShort > i);
		}
		for (int j = 0; j < starGreenList.Count; j++)
		{
			starGreenList[j].SetActive(levelVo.viewAtt1CountShort > j);
		}
		for (int k = 0; k < speedUpList.Count; k++)
		{
			speedUpList[k].SetActive(levelFirst.viewAtt2CountShort > k);
		}
		for (int l = 0; l < speedUpGreenList.Count; l++)
		{
			speedUpGreenList[l].SetActive(levelVo.viewAtt2CountShort > l);
		}
		if (levelVo.viewHasSkill)
		{
			skill.SetActive(true);
			skillNo.gameObject.SetActive(false);
			skillIcon.gameObject.SetActive(true);
			skillIcon.spriteName = levelVo.viewSkillIcon;
			// Uses a fixed skill name instead of the level row's name.
			skillName.text = "威力增强";
			skillLevel.spriteName = skillLevelFirstName + levelVo.starCount;
		}
		else
		{
			skill.SetActive(false);
			skillNo.gameObject.SetActive(true);
		}
	}

	public void weaponRefresh(DataWeaponVO weaponVo, DataWeaponLevelVO levelVo, DataWeaponLevelVO levelFirst)
	{
		gradeMark.spriteName = SelectView.qualityToString(weaponVo.quality);
		TweenReset(gradeMark.gameObject);
		name.text = weaponVo.name;
		if (DataItemCenter.GetItemCount(weaponVo.id) <= 0 && UILocalData.isCornerSpriteShow)
		{
			cornerSprite.gameObject.SetActive(true);
			cornerSprite.spriteName = weaponVo.cornerSpriteName;
		}
		else
		{
			cornerSprite.gameObject.SetActive(false);
		}
		TweenReset(name.gameObject);
		label00.text = levelVo.viewAtt1Name;
		label01.text = levelVo.viewAtt2Name;
		label02.text = "技能";
		for (int i = 0; i < starList.Count; i++)
		{
			starList[i].SetActive(levelFirst.viewAtt1CountShort > i);
		}
		for (int j = 0; j < starGreenList.Count; j++)
		{
			starGreenList[j].SetActive(levelVo.viewAtt1CountShort > j);
		}
		for (int k = 0; k < speedUpList.Count; k++)
		{
			speedUpList[k].SetActive(levelFirst.viewAtt2CountShort > k);
		}
		for (int l = 0; l < speedUpGreenList.Count; l++)
		{
			speedUpGreenList[l].SetActive(levelVo.viewAtt2CountShort > l);
		}
		if (levelVo.viewHasSkill)
		{
			skill.SetActive(true);
			skillNo.gameObject.SetActive(false);
			// The icon stays hidden for weapons even when they have a skill, though its sprite
			// name is still set.
			skillIcon.gameObject.SetActive(false);
			skillIcon.spriteName = levelVo.viewSkillIcon;
			skillName.text = levelVo.viewSkillName;
			skillLevel.spriteName = skillLevelFirstName + levelVo.starCount;
		}
		else
		{
			skill.SetActive(false);
			skillNo.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The object must carry both a TweenPosition and a TweenAlpha; each is rewound and played
	/// forward, so the element animates in again on every refresh.
	/// </summary>
	private void TweenReset(GameObject _obj)
	{
		_obj.GetComponent<TweenPosition>().ResetToBeginning();
		_obj.GetComponent<TweenPosition>().PlayForward();
		_obj.GetComponent<TweenAlpha>().ResetToBeginning();
		_obj.GetComponent<TweenAlpha>().PlayForward();
	}
}
