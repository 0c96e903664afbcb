/// <summary>
/// 对象池元素接口
/// </summary>
public interface IDortanorPoolItem<T>{
	/// <summary>
	/// 对象池闪存
	/// </summary>
	DortanorPoolItemFlag flag{get;}
	/// <summary>
	/// 创建一个同类型的新元素
	/// </summary>
	T CreatItem();
	void OnCreat();
	void OnShow();
	void OnHide();
}
