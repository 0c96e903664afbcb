/*
 * Plays a glow animation on bg_guang and, while the flag is set, relaunches each of two flash
 * sprites at a fresh random position whenever its animation has finished. Play starts the glow and
 * sets the flag that Update checks. Stop halts all three animations and clears the flag.
 */
using UnityEngine;

public class UIBigWheelRewardEffect : BaseTweenView {
	public GameObject bg_guang;
	public UISprite flashlight1;
	public UISprite flashlight2;
	
	/// <summary>
	/// x bounds for flashlight1; flashlight2 negates the drawn value, so Range(-120,-40) giving -75
	/// puts flashlight1 at x -75 and flashlight2 at x 75.
	/// </summary>
	private float minx = -120;
	private float maxx = -40;
	
	private float miny = -100;
	private float maxy = 100;
	
	private bool isFlash = false;
	
	public void Stop()
	{
		bg_guang.animation.Stop();
		flashlight1.animation.Stop();
		flashlight2.animation.Stop();
		isFlash = false;
	}
	
	public void Play()
	{
		bg_guang.animation.Play();
		isFlash = true;
	}
	
	void Update()
	{
		if(isFlash)
		{
			float x;
			float y;
			if(!flashlight1.animation.isPlaying)
			{
				x = UnityEngine.Random.Range(minx,maxx);
				y = UnityEngine.Random.Range(miny,maxy);
				flashlight1.transform.localPosition = new Vector3(x,y,1);
				flashlight1.animation.Play();
			}
			
			if(!flashlight2.animation.isPlaying)
			{
				x = -UnityEngine.Random.Range(minx,maxx);
				y = UnityEngine.Random.Range(miny,maxy);
				flashlight2.transform.localPosition = new Vector3(x,y,1);
				flashlight2.animation.Play();
			}
		}
	}
}
