/*
 * Applies per-clip playback speeds and puts attack clips on animation layer 1 when the object
 * starts, then reports clip durations adjusted by the speed now set.
 */
using System;
using UnityEngine;

public class AnimSpeed : MonoBehaviour
{
    public float[] Speed;                       //动画速度
    public string[] AnimaNames;                 //动画名
    public string[] Fight;                      //攻击动画

    void Start()
    {
        // Speed and AnimaNames are read as parallel arrays by index; a missing clip is rethrown
        // with the object's name.
        for (int i = 0; i < Speed.Length; i++)
        {
            try
            {
                animation[AnimaNames[i]].speed = Speed[i];            //设置动画速度
            }
            catch
            {
                throw new System.Exception(transform.name + " Not Find Animation: " + AnimaNames[i]);
            }
            
        }

        for (int i = 0; i < Fight.Length; i++)
        {
            animation[Fight[i]].layer = 1;
        }
    }

    /// <summary>
    /// 取得动画播放时间
    /// </summary>
    public float GetLength(int id)
    {
        string name = CGlobal.ANIMA_NAME[id];

        // Real duration is length over speed: a 2-second clip at speed 2 takes 1 second.
        return animation[name].length / animation[name].speed;
    }

    public float GetLength(string name)
    {
        return animation[name].length / animation[name].speed;
    }
}
