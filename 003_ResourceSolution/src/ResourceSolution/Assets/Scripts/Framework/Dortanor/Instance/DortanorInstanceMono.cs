/*
 * Lazily provides one component of type T: the getter reuses one found in the scene or creates a
 * GameObject named after T, and Awake registers the first instance and calls OnInstance.
 */
using UnityEngine;
/// <summary>
/// Mono单列
/// </summary>
public class DortanorInstanceMono<T> : MonoBehaviour where T : DortanorInstanceMono<T> {
	private static T m_instance;
	public static T instance{
		get{
			if(m_instance==null){
				m_instance = FindObjectOfType<T>();
				if(m_instance==null){
					GameObject obj=new GameObject(typeof(T).Name);
					// AddComponent runs Awake at once, which calls OnInstance.
					m_instance = obj.AddComponent<T>();
				}else{
					m_instance.OnInstance();
				}
			}
			return m_instance;
		}
	}
	void Awake(){
		if(m_instance==null){
			m_instance=(T)this;
			OnInstance();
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
		if(m_instance!=null)Destroy(gameObject);
	}
	/// <summary>
	/// 删除的接口
	/// </summary>
	protected virtual void OnDestroy(){
	}
}
