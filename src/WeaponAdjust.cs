/*
 * Pressing Y logs a marker line and adds 300 experience through ExpLevelMgr.
 */
using UnityEngine;

public class WeaponAdjust : MonoBehaviour
{
    /// <summary>
    /// 升级武器快捷键
    /// </summary>
	private  void Update()
	{
		if( Input.GetKeyDown(KeyCode.Y ) )
		{
			Debug.Log( "mmm----------------" );
			ExpLevelMgr.Instance.AddExp( 300 );
		}
	}
}
