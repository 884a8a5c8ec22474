/*
 * Keeps a task marker on the NGUI layer over a target. Its scale is the starting camera distance
 * divided by the current one, so at twice the starting distance it is half size.
 */
using UnityEngine;

public class task_sign : MonoBehaviour {

    public Transform taskobject;
    public Transform UI_tasksign;

    private float distance;
    private Transform taskobject_head;

    // Use this for initialization
    void Start()
    {
        taskobject_head = taskobject.Find("");

        distance = Vector3.Distance(taskobject_head.position, Camera.main.transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        //字体大小
        float size = distance / Vector3.Distance(taskobject_head.position, Camera.main.transform.position);

        UI_tasksign.position = WorldToUI(taskobject_head.position);
        UI_tasksign.localScale = size * Vector3.one;

    }

    public static Vector3 WorldToUI(Vector3 pos)
    {
        //把3d坐标系的世界坐标转为2D的屏幕坐标
        Vector3 screenpos = Camera.main.WorldToScreenPoint(pos);
        //把屏幕坐标转为世界坐标
        Vector3 worldpos = UICamera.currentCamera.ScreenToWorldPoint(screenpos);
        worldpos.z = 0;
        return worldpos;
    }
}
