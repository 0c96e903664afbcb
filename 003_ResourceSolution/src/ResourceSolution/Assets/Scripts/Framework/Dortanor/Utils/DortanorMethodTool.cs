/*
 * Extension that reads one Transform vector (position, then localPosition, then localScale, by the
 * first flag found, else zero), adds to or sets the given axes, and writes the result back to the
 * same property, or to position when no flag matched.
 */
using UnityEngine;

public static class DortanorMethodTool {
		private static Vector3 vec3=Vector3.zero;
		
		public static void DortanorVector(this Transform tr,DortanorVectorType vectorType,float? x=null,float? y=null,float? z=null)
		{
				//  赋tr值
				if((vectorType & DortanorVectorType.Position)!=0){
						vec3=tr.position;
				}else if((vectorType & DortanorVectorType.LocalPosition)!=0){
						vec3=tr.localPosition;
				}else if((vectorType & DortanorVectorType.LocalScale)!=0){
						vec3=tr.localScale;
				}else{
						vec3.x=0;
						vec3.y=0;
						vec3.z=0;
				}
				//  赋值
				if((vectorType & DortanorVectorType.ValueAdd)!=0){
						vec3.x+=x==null?0:(float)x;
						vec3.y+=y==null?0:(float)y;
						vec3.z+=z==null?0:(float)z;
				}else if((vectorType & DortanorVectorType.ValueSet)!=0){
						// Null axes keep their value: ValueSet with y=5 on (1,2,3) gives (1,5,3);
						// ValueAdd with y=5 gives (1,7,3).
						vec3.x=x==null?vec3.x:(float)x;
						vec3.y=y==null?vec3.y:(float)y;
						vec3.z=z==null?vec3.z:(float)z;
				}
				  
				// 赋值到tr
				if((vectorType & DortanorVectorType.Position)!=0){
						tr.position = vec3;
				}else if((vectorType & DortanorVectorType.LocalPosition)!=0){
						tr.localPosition = vec3;
				}else if((vectorType & DortanorVectorType.LocalScale)!=0){
						tr.localScale = vec3;
				}else{
						tr.position = vec3;
				}
		}
}
