using UnityEngine;

public class Setup
{
	public Setup()
	{

	}

    /// <summary>
    /// BGM 사운드
    /// </summary>
    /// <param name="bl_Active"></param>
    static public void setBGM(bool bl_Active)
    {
        PlayerPrefs.SetInt("BGM", bl_Active ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 효과음 사운드
    /// </summary>
    /// <param name="bl_Active"></param>
    static public void setEffectSound(bool bl_Active)
    {
        PlayerPrefs.SetInt("EffectSound", bl_Active ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 화질
    /// </summary>
    /// <param name="bl_Active"></param>
    static public void setQuality(bool bl_Active)
    {
        PlayerPrefs.SetInt("LowQuality", bl_Active ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 오른쪽으로 움직이기
    /// </summary>
    /// <param name="bl_Active"></param>
    static public void setMoveRight(bool bl_Active)
    {
        PlayerPrefs.SetInt("MoveRight", bl_Active ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 알림 설정
    /// </summary>
    /// <param name="bl_Active"></param>
    static public void setAlarm(bool bl_Active)
    {
        PlayerPrefs.SetInt("Alarm", bl_Active ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// BGM 사운드 얻기
    /// </summary>
    /// <returns></returns>
    static public bool getBGM()
    {
        return PlayerPrefs.GetInt("BGM", 1) == 1;
    }

    /// <summary>
    /// 효과음 사운드 얻기
    /// </summary>
    /// <returns></returns>
    static public bool getEffectSound()
    {
        return PlayerPrefs.GetInt("EffectSound", 1) == 1;
    }

    /// <summary>
    /// 움직임 방향 얻기
    /// </summary>
    /// <returns></returns>
    static public bool getMoveRight()
    {
        return PlayerPrefs.GetInt("MoveRight", 0) == 1;
    }

    /// <summary>
    /// 화질 얻기
    /// </summary>
    /// <returns></returns>
    static public bool getQuality()
    {
        return PlayerPrefs.GetInt("LowQuality", 0) == 1;
    }

    /// <summary>
    /// 알림 얻기
    /// </summary>
    /// <returns></returns>
    static public bool getAlarm()
    {
        return PlayerPrefs.GetInt("Alarm", 1) == 1;
    }
}
