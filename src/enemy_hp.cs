/*
 * Pins a health bar over a target's head on the NGUI layer and scales it with camera distance. It
 * also moves the target one unit per frame while W or S is held.
 */
using UnityEngine;

public class enemy_hp : MonoBehaviour {
	private UILabel EnemyLevel;
	private UILabel EnemyName;

    public Transform player;
	public Transform hp;

	private float distance;
	private Transform Head;

	// Use this for initialization
	void Start () 
	{  
	    EnemyLevel = transform.Find("label_enemylevel").GetComponent<UILabel>();
	    EnemyName = transform.Find("label_enemyname").GetComponent<UILabel>();
        Head = player.Find("Head");

		// This is the reference distance: Update divides it by the current distance, so the bar is
		// size 1 here and size 0.5 at twice this distance.
		distance = Vector3.Distance(Head.position, Camera.main.transform.position);
		Info();
	}

	public void Info() 
	{
        EnemyLevel.text = "Lv??";
        EnemyName.text = "enemy??";
		transform.GetComponent<UISlider>().value = 1f;
	}

	// Update is called once per frame
	void Update () 
	{
		//字体大小
		float size = distance / Vector3.Distance(Head.position, Camera.main.transform.position);
		
        hp.position = WorldToUI(Head.position);
        hp.localScale = Vector3.one * size;

        if (Input.GetKey(KeyCode.W)) 
        {
            player.Translate(Vector3.forward);
        }

        if (Input.GetKey(KeyCode.S))
        {
            player.Translate(Vector3.back);
        }
	}

	public static Vector3 WorldToUI(Vector3 pos)
	{
		//把3d坐标系的世界坐标转为2D的屏幕坐标
		Vector3 screenpos = Camera.main.WorldToScreenPoint(pos);
		//把屏幕坐标转为世界坐标
		Vector3 worldpos = UICamera.mainCamera.ScreenToWorldPoint(screenpos);
		// Zeroing z keeps the bar on the UI plane whatever depth the screen-to-world conversion
		// returned.
		worldpos.z = 0;
		return worldpos;
	}
}
