/*
 * Runs a scripted close-up camera. ShowLens spawns a guide camera prefab and hands it the target
 * and EnemyCloseup config. It then subscribes to CameraMomeFov.Tofinish, so that when the camera
 * reports its end, LinkCamOut passes the signal on to the replaceable toFinishCall hook.
 * FinishLens destroys the spawned camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AppearLensMgr  {


    public delegate void AppearLenTo();
    /// <summary>
    /// Defaults to the empty Tofinsh, so the end signal does nothing until a caller assigns its own
    /// handler.
    /// </summary>
    public static AppearLenTo toFinishCall = Tofinsh;//表示镜头表演结束
    private static AppearLensMgr _Instance;
    private CameraMomeFov camerafov;
    private GameObject cameraObejct;
    public static AppearLensMgr Instance
    {
        get {
            if (_Instance == null)
            {
                _Instance = new AppearLensMgr();
            }
            return AppearLensMgr._Instance;
        }
    }
    /// <summary>
    /// 锁定
    /// </summary>
    /// <param name="go"></param>
    public void ShowLens(GameObject go,EnemyCloseup config)
    {
        GameObject o= Resources.Load<GameObject>("Prefabs/Camera/GuideCamera_01");
        cameraObejct=   GameObject.Instantiate(o);
        CameraMomeFov camerafov = cameraObejct.GetComponent<CameraMomeFov>();
        camerafov.lookConfig = config;
        camerafov.obj = go;
        CameraMomeFov.Tofinish += LinkCamOut;
         
    }


    IEnumerator AppeaMovie(System.Action action,float time)
    {
       
       
        yield return new WaitForSeconds(time);
        action();
    }


    /// <summary>
    /// Only the camera from the latest ShowLens is held, since each call overwrites cameraObejct.
    /// </summary>
    public void FinishLens()
    {
        if(cameraObejct!=null)
        GameObject.Destroy(cameraObejct);
    }


    public static void LinkCamOut()
    {
        toFinishCall();
        ;
    }

    public static void Tofinsh()
    {


    }

   
}
