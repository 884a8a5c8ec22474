/*
 * Pauses and resumes the game by switching Time.timeScale between 0 and 1 and keeping IsPause in
 * step.
 */
using UnityEngine;

public class PauseMgr
{
    public static bool IsPause = false;
	
	public static void PauseGame()
	{	
		if(!Mathf.Approximately(Time.timeScale, 0f) && LevelSys.Instance.IsActive())
		{
			Time.timeScale = 0f;
			IsPause = true;
		}
    }


    public static void ResumeGame()
	{
		if(!Mathf.Approximately(Time.timeScale, 1f))
		{
			Time.timeScale = 1f;
			IsPause = false;
		}
    }
}
