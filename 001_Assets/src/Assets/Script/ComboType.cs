/// <summary>
/// 连击的种类; 界面用 (int)类型 取 comboTag 的下标.
/// </summary>
public enum ComboType
{
	Gold = 0,
	Fruit = 1,
}
