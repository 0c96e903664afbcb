/*
 * Holds the gold and fruit counts that LevelGameLogic compares against star thresholds. Each count
 * is stored encoded through HowinEncryption in a public m_ field, starts from encoded zero, and is
 * read or written through its matching property.
 */
using UnityEngine;

public class LevelStarFlags {

	public int goldCount	
	{
		get {
			return HowinEncryption.Decode (m_goldCount);
		}
		set {
			m_goldCount = HowinEncryption.Encrypt (value);
		}
	}
	public int m_goldCount = HowinEncryption.Encrypt(0);
	
	
	public int bananaCount	
	{
		get {
			return HowinEncryption.Decode (m_bananaCount);
		}
		set {
			m_bananaCount = HowinEncryption.Encrypt (value);
		}
	}
	public int m_bananaCount = HowinEncryption.Encrypt (0);
	
	
	public int pineappleCount	
	{
		get {
			return HowinEncryption.Decode (m_pineappleCount);
		}
		set {
			m_pineappleCount = HowinEncryption.Encrypt (value);
		}
	}
	public int m_pineappleCount = HowinEncryption.Encrypt (0);
	
	
	public int strawberryCount	
	{
		get {
			return HowinEncryption.Decode (m_strawberryCount);
		}
		set {
			m_strawberryCount = HowinEncryption.Encrypt (value);
		}
	}
	public int m_strawberryCount = HowinEncryption.Encrypt (0);
}
