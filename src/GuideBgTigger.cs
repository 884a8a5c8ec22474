using UnityEngine;

public class GuideBgTigger : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Runs the object's onClick on press-down, so the action fires before release.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed == true)
        {
            UIEventListener.VoidDelegate onClick = UIEventListener.Get(gameObject).onClick;
            onClick(gameObject);
        }
    }


}
