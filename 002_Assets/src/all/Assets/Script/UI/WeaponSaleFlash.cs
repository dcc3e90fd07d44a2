/*
 * Plays an array of alpha tweens one after another in an endless loop, driven by the mode in type.
 * The modes are an optional start delay, stepping through the tweens at set intervals, and a pause
 * of waitTime before starting again. OnEnable resets the cycle whenever the object is enabled.
 */
using UnityEngine;

public class WeaponSaleFlash : MonoBehaviour {
	public float waitTime=1.5f;//如果不延迟效果上有闪就用这个变量
	public float delayTime;//换枪之后先等delayTime秒用来方式图标跳动
	public float[] nextTimes;//依次闪烁的时间间隔
	int type;//0-等delayTime秒1-按间隔播放2-等后面的waitTime秒
	float time;
	public TweenAlpha[] AlphlaTweens;//所以闪烁对应的Tween列表
	int index;
	// Use this for initialization
	
	void Start () {
		
	}
	
	void OnEnable()//重置脚本用到的变量
	{
		type=1;
		time=Time.time;
		index=0;
		if(delayTime>0)
		{
			type=0;
			time=Time.time+delayTime;
		}
	}
	// Update is called once per frame
	void Update () {
		switch(type)
		{
		case 0:
			if(time<=Time.time)
			{
				type=1;
				time=Time.time;
			}
			break;
		case 1:
			if(index<AlphlaTweens.Length)//开始按间隔播放Tween效果
			{
				if(time<=Time.time)
				{
					AlphlaTweens[index].ResetToBeginning();
					AlphlaTweens[index].Play();
					// nextTimes needs at least as many entries as AlphlaTweens; with {0.2, 0.3},
					// the second tween starts 0.2 s after the first.
					time=Time.time+nextTimes[index];
					index++;
				}
			}
			else//播放完后等一段时间再播
			{
				type=2;
				time=Time.time+waitTime;
			}
			break;
		case 2:
			if(time<Time.time)
			{
				type=1;
				index=0;
				time=Time.time;
			}
			break;
		}
	}
}
