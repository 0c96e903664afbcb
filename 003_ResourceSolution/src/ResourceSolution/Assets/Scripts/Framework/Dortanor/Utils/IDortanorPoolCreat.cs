/// <summary>
/// 简易对象池 创建接口
/// </summary>
public interface IDortanorPoolCreat<T>{
	T CreatItem();
}
