/// <summary>
/// Tracks short gold and fruit pickup streaks during a versus match. Each AddGold or AddFruit call
/// raises an encoded counter and restarts a 2-second window. Update must run every frame to count
/// that window down, and it zeroes the streak when the window expires.
/// </summary>
public class LevelComboFlags
{
	private float goldTime = 0;
    public int m_goldCount = HowinEncryption.Encrypt(0);
	private const float goldGap = 2.0f;
	private float fruitTime = 0;
    public int m_fruitCount = HowinEncryption.Encrypt(0);
	private const float fruitGap = 2.0f;

	public void Update()
	{
		float dt = UnityEngine.Time.deltaTime;
		this.UpdateGold(dt);
		this.UpdateFruit(dt);
	}

	//----------------------------------------------------------------------------------------
	public int goldCount{
        get {return HowinEncryption.Decode(m_goldCount);}
        set {this.m_goldCount = HowinEncryption.Encrypt(value);}
    }

	public int GetGold()
	{
		return this.goldCount;
	}

	public void AddGold()
	{
		if (VersusMgr.instance.GetState() != VersusState.versus)
			return;

		goldCount += 1;
		this.goldTime = goldGap;

		// A combo is reported only from the third pickup on, using the count minus one: three
		// pickups in a row report 2, and a fourth reports 3.
		if (this.goldCount >= 3)
		{
            PortMgr.portUI.GameViewSetCombo(ComboType.Gold, goldCount - 1);
			LevelMgr.instance.scoreFlags.AddGold(this.goldCount-1);
		}
	}

    /// <summary>
    /// A timer of 0 means no streak is running, so the count is left alone; the count resets only
    /// on the frame the timer crosses zero.
    /// </summary>
    private void UpdateGold(float dt)
	{
		if (this.goldTime > 0)
		{
			this.goldTime -= dt;
			if (this.goldTime <= 0)
			{
				this.goldCount = 0;
				this.goldTime = 0;
			}
		}
	}

	//----------------------------------------------------------------------------------------
	public int fruitCount{
        get {return HowinEncryption.Decode(m_fruitCount);}
        set {this.m_fruitCount = HowinEncryption.Encrypt(value);}
    }

	public void AddFruit()
	{
		if (VersusMgr.instance.GetState() != VersusState.versus)
			return;

		fruitCount += 1;
		this.fruitTime = fruitGap;

		if (this.fruitCount >= 3)
		{
            PortMgr.portUI.GameViewSetCombo(ComboType.Fruit, fruitCount - 1);
			LevelMgr.instance.scoreFlags.AddFruit(this.fruitCount-1);
		}
	}

	private void UpdateFruit(float dt)
	{
		if (this.fruitTime > 0)
		{
			this.fruitTime -= dt;
			if (this.fruitTime <= 0)
			{
				this.fruitCount = 0;
				this.fruitTime = 0;
			}
		}
	}
}
