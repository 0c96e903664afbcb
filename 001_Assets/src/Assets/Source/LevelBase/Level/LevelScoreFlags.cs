/*
 * Tracks a level's score. The total and each counter are held encoded through HowinEncryption and
 * read or written only through their properties. Gold and fruit combos, gliding and kills add
 * points. Milestone rewards fire only when a count equals a listed threshold exactly, and score
 * popups reach the UI only in the versus state.
 */
using UnityEngine;

public class LevelScoreFlags
{
	// 总分数
	public int levelScore
	{
		get {
			return HowinEncryption.Decode (m_levelScore);
		}
		set {
			m_levelScore = HowinEncryption.Encrypt (value);
		}
	}
	
	
	// 得分条件
	public int[] goldCombo = new int[] {10, 20, 30, 50};
	/// <summary>
	/// Paired by index with goldCombo: reaching goldCombo[i] scores goldScore[i]. The fruit and
	/// kill arrays below pair the same way.
	/// </summary>
	public int[] goldScore = new int[] {1000, 2000, 3000, 5000};
	
	public int[] fruitCombo = new int[] {10, 20, 30, 50};
	public int[] fruitScore = new int[] {1000, 2000, 3000, 5000};
	
	public int jumpScoreSpeed = 1000;
	
	public int[] killNPCCount = new int[] {1, 3, 5};
	public int[] killNPCScore = new int[] {1000, 3000, 5000};
	
	public int[] killPenguinCount = new int[] {1, 5, 10};
	public int[] killPenguinScore = new int[] {1000, 2000, 3000};
	
	public int[] killCarCount = new int[] {1, 5, 10};
	public int[] killCarScore = new int[] {1000, 2000, 3000};
	
	// 总分数记录
	public int m_levelScore = HowinEncryption.Encrypt(0);
	public int m_jumpScore = HowinEncryption.Encrypt(0);
	public int m_killNPCNum = HowinEncryption.Encrypt(0);
	public int m_killPenguinNum = HowinEncryption.Encrypt(0);
	public int m_killCarNum = HowinEncryption.Encrypt(0);
	
	// 得分记录
	private void AddScore(ScoreTipType type, int id, int score)
	{
		// Adds to the total first, so points count even when ShowViewScore skips the popup outside
		// versus.
		AddScore(score);
		ShowViewScore(type, id, score);
	}
	
	// 得分统计
	private void AddScore(int score)
	{
		levelScore += score;
	}
	
	// 得分界面显示
	private void ShowViewScore(ScoreTipType type, int id, int score)
	{
		if (!(VersusMgr.instance.GetState() == VersusState.versus)) {
			return;
		}
		
		PortMgr.portUI.GameViewAddScore(type, id, score);
	}
	
	public void Update()
	{
		float dt = Time.deltaTime;
	}
	
	// 金币得分累加条件
	public void AddGold(int val)
	{
		// val is compared for equality, so a combo of 20 scores 2000 while 25 scores nothing.
		for (int i=0; i<goldCombo.Length; i++) {
			if (goldCombo[i] == val) {
				AddScore(ScoreTipType.CollectGold, i, goldScore[i]);
				return;
			}
		}
	}
	
	// 水果得分累加条件
	public void AddFruit(int val)
	{
		for (int i=0; i<fruitCombo.Length; i++) {
			if (fruitCombo[i] == val) {
				AddScore(ScoreTipType.CollectFruit, i, fruitScore[i]);
				return;
			}
		}
	}
	
	// 滑翔得分累加条件
	public int jumpScore
	{
		get {
			return HowinEncryption.Decode (m_jumpScore);
		}
		set {
			m_jumpScore = HowinEncryption.Encrypt (value);
		}
	}
	
	/// <summary>
	/// Resets only the glide total shown in the popup; points already added to levelScore stay.
	/// </summary>
	public void RestJump()
	{
		jumpScore = 0;
	}
	/// <summary>
	/// Adds ceil(jumpScoreSpeed × frame time) per call, which is at least 1 for any positive frame
	/// time; at 1000 and a 0.016 s frame that is 16. The popup shows the running glide total, not
	/// the increment.
	/// </summary>
	public void AddJump()
	{
		float retVal = jumpScoreSpeed;
		retVal *= Time.deltaTime;
		int val = Mathf.CeilToInt(retVal);
		
		jumpScore += val;
		AddScore(val);
		// 永远显示
		ShowViewScore(ScoreTipType.Glide, 0, jumpScore);
	}
	
	public int killNPCNum
	{
		get {
			return HowinEncryption.Decode (m_killNPCNum);
		}
		set {
			m_killNPCNum = HowinEncryption.Encrypt (value);
		}
	}
	public void AddKillNPC()
	{
		// The counter rises before matching, so the third NPC kill meets killNPCCount[1] = 3 and
		// scores 3000.
		killNPCNum += 1;
		
		for (int i=0; i<killNPCCount.Length; i++) {
			if (killNPCCount[i] == killNPCNum) {
				AddScore(ScoreTipType.KillNPC, i, killNPCScore[i]);
				return;
			}
		}
	}
	
	public int killPenguinNum
	{
		get {
			return HowinEncryption.Decode (m_killPenguinNum);
		}
		set {
			m_killPenguinNum = HowinEncryption.Encrypt (value);
		}
	}
	public void AddKillPenguin()
	{
		killPenguinNum += 1;
		
		for (int i=0; i<killPenguinCount.Length; i++) {
			if (killPenguinCount[i] == killPenguinNum) {
				AddScore(ScoreTipType.TouchPenguin, i, killPenguinScore[i]);
				return;
			}
		}
	}
	
	
	public int killCarNum
	{
		get {
			return HowinEncryption.Decode (m_killCarNum);
		}
		set {
			m_killCarNum = HowinEncryption.Encrypt (value);
		}
	}

	public void AddKillCar()
	{
		killCarNum += 1;
		
		for (int i=0; i<killCarCount.Length; i++) {
			if (killCarCount[i] == killCarNum) {
				AddScore(ScoreTipType.MissSnowMan, i, killCarScore[i]);
				return;
			}
		}
	}
}
