/// <summary>
/// 普通单列
/// </summary>
public class DortanorInstanceEasy<T> where T :DortanorInstanceEasy<T>,new(){
	private static T m_instance;
	public static T instance
	{
		get{
			// Created on first access, with OnInstance run once for each new object.
			if(m_instance==null){
				m_instance=new T();
				m_instance.OnInstance();
			}
			return m_instance;
		}
	}
	/// <summary>
	/// 初始化
	/// </summary>
	protected virtual void OnInstance(){
	}

	/// <summary>
	/// 用户删除
	/// </summary>
	public void Destroy(){
		// OnDestroy runs before the reference is cleared; the next access to instance builds a
		// fresh object.
		OnDestroy();
		m_instance=null;
	}

	/// <summary>
	/// 删除的接口
	/// </summary>
	protected virtual void OnDestroy(){
	}


}
