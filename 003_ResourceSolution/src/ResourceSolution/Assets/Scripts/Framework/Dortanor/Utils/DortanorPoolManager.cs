/*
 * Pools items of several integer types, storing each item once in itemList at index flag.ind and
 * linking it into two doubly linked chains, one for its own type and one across the whole pool,
 * each split into shown and hidden. A DortanorPoolIndVO holds a chain's counts and ends, poolIndVO
 * those of the whole pool. New links go on the last end, and nextInd leads from last toward first.
 * InitItem registers a type's first item as hidden, ShowItem reuses the newest hidden item or
 * clones the newest shown one, and HideItem moves an item back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池计数数据
/// </summary>
public class DortanorPoolIndVO{
	/// <summary>
	///	显示的数量
	/// </summary>
	public int showCount=0;
	/// <summary>
	/// 隐藏的数量
	/// </summary>
	public int hideCount=0;
	/// <summary>
	///第一显示的列表ind
	/// </summary>
	public int firstShowInd=-1;
	/// <summary>
	///第一隐藏的列表ind
	/// </summary>
	public int firstHideInd=-1;
	/// <summary>
	///最后显示的列表ind
	/// </summary>
	public int lastShowInd=-1;
	/// <summary>
	///最后隐藏的列表ind
	/// </summary>
	public int lastHideInd=-1;
	
	
}
/// <summary>
/// 对象池闪存
/// </summary>
public class DortanorPoolItemFlag{
	/// <summary>
	/// 当前类型
	/// </summary>
	public int type;
	/// <summary>
	///是否显示
	/// </summary>
	public bool visible=false;
	/// <summary>
	///当前列表的序列
	/// </summary>
	public int ind;
	/// <summary>
	///上一个数据ind
	/// </summary>
	public int preInd=-1;
	/// <summary>
	///下一个数据ind
	/// </summary>
	public int nextInd=-1;
	/// <summary>
	///大池上一个数据
	/// </summary>
	public int poolPreInd=-1;
	/// <summary>
	///大池下一个数据
	/// </summary>
	public int poolNextInd=-1;
	
}
/// <summary>
/// 对象池管理
/// </summary>
public class DortanorPoolManager<T> where T :IDortanorPoolItem<T> {
	
	/// <summary>
	///对象池列表
	/// </summary>
	private List<T> itemList=new List<T>();
	/// <summary>
	///索引列表
	/// </summary>
	private List<DortanorPoolIndVO> indList=new List<DortanorPoolIndVO>();
	/// <summary>
	/// 大池索引
	/// </summary>
	private DortanorPoolIndVO poolIndVO=new DortanorPoolIndVO();	
	/// <summary>
	/// Cursor shared by LoopReady and LoopNext; -1 ends the walk, so only one walk can run at a
	/// time.
	/// </summary>
	private int loopInd=-1;
	
	#region 信息
	public int GetItemCount(int type=-1){
		return GetItemCount(type,0);
	}
	public int GetShowItemCount(int type=-1){
		return GetItemCount(type,2);
	}
	public int GetHideItemCount(int type=-1){
		return GetItemCount(type,1);
	}
	/// <summary>
	/// countType 0 gives the total, 1 hidden, 2 shown; a negative type counts the whole pool, and a
	/// type past the list or never initialized counts 0.
	/// </summary>
	private int GetItemCount(int type,int countType){
		if(type<0){
			return GetItemCount(poolIndVO,countType);
		}
		if(type>=indList.Count)return 0;
		return GetItemCount(indList[type],countType);
	}
	private int GetItemCount(DortanorPoolIndVO indVO,int countType){
		if(indVO==null)return 0;
		if(countType==1){
			return indVO.hideCount;
		}else if(countType==2){
			return indVO.showCount;
		}
		return indVO.hideCount+indVO.showCount;
	}
	#endregion
	#region 循环遍历
	/// <summary>
	/// Sets the cursor to the newest shown or hidden item; LoopNext then walks toward the oldest.
	/// </summary>
	public void LoopReady(int type=-1,bool isShow=true){
		if(type>=indList.Count){
			loopInd=-1;
			return;
		}
		if(type<0){
			LoopReady(poolIndVO,isShow);
			return;
		}
		LoopReady(indList[type],isShow);
	}
	private void LoopReady(DortanorPoolIndVO indVO,bool isShow){
		if(indVO==null){
			loopInd=-1;
			return;
		}
		if(isShow){
			loopInd=indVO.lastShowInd;
		}else{
			loopInd=indVO.lastHideInd;
		}
	}
	public bool HasLoopNext(){
		return loopInd>=0;
	}
	/// <summary>
	/// Only the sign of type is used: negative follows the pool-wide chain, otherwise the type
	/// chain, so it must match LoopReady, and HasLoopNext must be true first.
	/// </summary>
	public T LoopNext(int type=-1){
		T item=itemList[loopInd];
		if(type<0){
			loopInd=item.flag.poolNextInd;			
		}else{
			loopInd=item.flag.nextInd;
		}
		return item;
	}
	#endregion
	#region 取得元素
	/// <summary>
	/// First is the oldest item in the chain, last the newest; an empty chain gives default(T). A
	/// non-negative type must already be initialized.
	/// </summary>
	public T GetFirstItem(int type=-1,bool isShow=true){
		int ind=-1;
		if(isShow){
			if(type<0){
				ind=poolIndVO.firstShowInd;
			}else{
				ind=indList[type].firstShowInd;
			}
		}else{
			if(type<0){
				ind=poolIndVO.firstHideInd;
			}else{
				ind=indList[type].firstHideInd;
			}
		}
		if(ind<0)return default(T);
		return itemList[ind];
	}
	public T GetLastItem(int type=-1,bool isShow=true){
		int ind=-1;
		if(isShow){
			if(type<0){
				ind=poolIndVO.lastShowInd;
			}else{
				ind=indList[type].lastShowInd;
			}
		}else{
			if(type<0){
				ind=poolIndVO.lastHideInd;
			}else{
				ind=indList[type].lastHideInd;
			}
		}
		if(ind<0)return default(T);
		return itemList[ind];
	}
	#endregion
	#region 初始化
	/// <summary>
	/// 初始化一个元素
	/// </summary>
	/// <param name="item">Item.</param>
	public void InitItem(T item){
		// Registers a type through its first item, which starts hidden; calling it again for a
		// type that already has an entry only logs an error.
		if(item.flag.type<indList.Count&&indList[item.flag.type]!=null){
			Debug.LogError("已经初始化");
			return;
		}
		SetNewItemType(item.flag.type);
		SetNewItemInit(item);
	}
	/// <summary>
	/// 设置一个元素初始化
	/// </summary>
	/// <param name="item">Item.</param>
	private void SetNewItemInit(T item){
		// 得到当前元素的ind
		item.flag.ind=itemList.Count;
		// 添加到列表
		itemList.Add(item);
		// 添加隐藏的计数
		AddHideInd(indList[item.flag.type],item,false);
		// 回调
		item.OnCreat();
	}
	/// <summary>
	/// 设置新的类型
	/// </summary>
	/// <param name="type">Type.</param>
	private void SetNewItemType(int type){
		// 如果没有 添加此类型以下全部到缓存
		if(type>=indList.Count){
			// Grows indList with null entries up to type: with Count 1 and type 3, three nulls
			// fill indices 1 to 3.
			DortanorPoolIndVO[] indVOS=new DortanorPoolIndVO[type-indList.Count+1];
			indList.AddRange(indVOS);
		}
		DortanorPoolIndVO indVO=indList[type];
		if(indVO==null){
			indVO=new DortanorPoolIndVO();
			indList[type]=indVO;
		}
	}
	#endregion
	#region 显示隐藏一个元素
	/// <summary>
	/// 隐藏一个元素
	/// </summary>
	/// <param name="item">Item.</param>
	public void HideItem(T item){
		if(!item.flag.visible){
			Debug.LogError("已经隐藏了");
			return;
		}
		AddHideInd(indList[item.flag.type],item,true);
		item.OnHide();
	}
	/// <summary>
	/// 显示一个元素 A,B,C,D
	/// A,B,D
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="type">Type.</param>
	public T ShowItem(int type=0){
		DortanorPoolIndVO indVO =  indList[type];
		// 如果没有初始化
		if(indVO==null){
			Debug.LogError("没有初始化 type:"+type);
			return default(T);
		}
		T item;
		// With nothing hidden, a new item is cloned from the newest shown one, which exists since
		// items never leave itemList. The clone is first filed as hidden, becoming the head that
		// AddShowInd takes off, so its flag.type must equal type.
		if(indVO.lastHideInd<0){
			item = itemList[indVO.lastShowInd].CreatItem();
			SetNewItemInit(item);
		}else{
			item = itemList[indVO.lastHideInd];			
		}
		// 更改最后显示的索引为当前索引
		AddShowInd(indVO,item,true);
		// 显示处理
		item.OnShow();
		return item;
	}
	#endregion
	#region 调整信息

	/// <summary>
	/// Moves an item onto the newest end of its type's and the pool's hidden chains; with
	/// isRemoveShow it is first unlinked from both shown chains, from any position.
	/// </summary>
	private void AddHideInd(DortanorPoolIndVO indVO,T item,bool isRemoveShow){
		if(isRemoveShow){
			// 处理移除我显示的加减法
			if(indVO.lastShowInd==item.flag.ind){
				// 如果前面没有
				indVO.lastShowInd=item.flag.nextInd;
			}
			if(indVO.firstShowInd==item.flag.ind){
				// 如果后面没有
				indVO.firstShowInd=item.flag.preInd;
			}
			// 前面不为空
			if(item.flag.preInd>=0){
				T preItem=itemList[item.flag.preInd];
				preItem.flag.nextInd=item.flag.nextInd;
			}
			// 后面不为空
			if(item.flag.nextInd>=0){
				T nextItem=itemList[item.flag.nextInd];
				nextItem.flag.preInd=item.flag.preInd;
			}
			indVO.showCount--;
			
			if(poolIndVO.lastShowInd==item.flag.ind){
				// 如果前面没有
				poolIndVO.lastShowInd=item.flag.poolNextInd;
			}
			if(poolIndVO.firstShowInd==item.flag.ind){
				// 如果后面没有
				poolIndVO.firstShowInd=item.flag.poolPreInd;
			}
			// 前面不为空
			if(item.flag.poolPreInd>=0){
				T preItem=itemList[item.flag.poolPreInd];
				preItem.flag.poolNextInd=item.flag.poolNextInd;
			}
			// 后面不为空
			if(item.flag.poolNextInd>=0){
				T nextItem=itemList[item.flag.poolNextInd];
				nextItem.flag.poolPreInd=item.flag.poolPreInd;
			}
			poolIndVO.showCount--;
		}
		
		// Push onto the newest end: the old head gets this item as preInd and this item gets the
		// old head as nextInd; an empty chain also sets firstHideInd.
		item.flag.preInd=-1;
		item.flag.nextInd=-1;
		//  处理新显示的前后信息
		if(indVO.lastHideInd>=0){
			T curItemLastHide=itemList[indVO.lastHideInd];
			curItemLastHide.flag.preInd=item.flag.ind;
		}
		if(indVO.firstHideInd<0){
			indVO.firstHideInd=item.flag.ind;
		}
		item.flag.nextInd=indVO.lastHideInd;
		indVO.lastHideInd=item.flag.ind;
		
		indVO.hideCount++;
		
		item.flag.poolPreInd=-1;
		item.flag.poolNextInd=-1;
		//  处理新显示的前后信息
		if(poolIndVO.lastHideInd>=0){
			T curItemLastHide=itemList[poolIndVO.lastHideInd];
			curItemLastHide.flag.poolPreInd=item.flag.ind;
		}
		if(poolIndVO.firstHideInd<0){
			poolIndVO.firstHideInd=item.flag.ind;
		}
		item.flag.poolNextInd=poolIndVO.lastHideInd;
		poolIndVO.lastHideInd=item.flag.ind;
		
		poolIndVO.hideCount++;
		
		item.flag.visible=false;		
	}
	
	/// <summary>
	/// Moves an item onto the newest end of both shown chains. The type's hidden chain is only cut
	/// at its head, so the item must be that type's lastHideInd, as ShowItem ensures; the pool
	/// hidden chain is unlinked from any position.
	/// </summary>
	private void AddShowInd(DortanorPoolIndVO indVO,T item,bool isRemoveHide){
		if(isRemoveHide){
			// 处理移除我隐藏的加减法
			if(item.flag.nextInd>=0){
				T nextItem=itemList[item.flag.nextInd];
				nextItem.flag.preInd=-1;
			}
			indVO.lastHideInd=item.flag.nextInd;
			if(indVO.firstHideInd==item.flag.ind){
				// 如果后面没有
				indVO.firstHideInd=item.flag.preInd;
			}
			indVO.hideCount--;
			
			if(poolIndVO.lastHideInd==item.flag.ind){
				poolIndVO.lastHideInd=item.flag.poolNextInd;
			}
			if(poolIndVO.firstHideInd==item.flag.ind){
				// 如果后面没有
				poolIndVO.firstHideInd=item.flag.poolPreInd;
			}
			// 前面不为空
			if(item.flag.poolPreInd>=0){
				T preItem=itemList[item.flag.poolPreInd];
				preItem.flag.poolNextInd=item.flag.poolNextInd;
			}
			// 后面不为空
			if(item.flag.poolNextInd>=0){
				T nextItem=itemList[item.flag.poolNextInd];
				nextItem.flag.poolPreInd=item.flag.poolPreInd;
			}
			poolIndVO.hideCount--;
		}
		
		item.flag.nextInd=-1;
		item.flag.preInd=-1;
		//  处理新显示的前后信息
		item.flag.nextInd=indVO.lastShowInd;
		indVO.lastShowInd=item.flag.ind;
		if(indVO.firstShowInd<0){
			indVO.firstShowInd=item.flag.ind;
		}
		if(item.flag.nextInd>=0){
			T nextItem=itemList[item.flag.nextInd];
			nextItem.flag.preInd=item.flag.ind;
		}
		indVO.showCount++;
		
		item.flag.poolPreInd=-1;
		item.flag.poolNextInd=-1;
		//  处理新显示的前后信息
		item.flag.poolNextInd=poolIndVO.lastShowInd;
		poolIndVO.lastShowInd=item.flag.ind;
		if(poolIndVO.firstShowInd<0){
			poolIndVO.firstShowInd=item.flag.ind;
		}
		if(item.flag.poolNextInd>=0){
			T nextItem=itemList[item.flag.poolNextInd];
			nextItem.flag.poolPreInd=item.flag.ind;
		}
		poolIndVO.showCount++;
		
		item.flag.visible=true;
	}

	#endregion
}
