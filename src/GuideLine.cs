/*
 * Stretches and turns a UI sprite so that it runs from one local point to another.
 */
using UnityEngine;


public class GuideLine : MonoBehaviour 
{

    UISprite line;
    Vector3 scale;

    void Awake()
    {
        line = GetComponent<UISprite>();
        scale = transform.localScale;
    }

    public void SetDir(Vector3 start, Vector3 end)
    {
        //设置line的相关属性
        transform.localPosition = start;
        Vector3 dir = (end - start).normalized;
        float distance = Vector3.Distance(start, end);
        // A sprite width of 100 and a distance of 250 give scaleX 2.5, which multiplies the
        // original x scale saved in Awake.
        float scaleX = distance / line.width;
        transform.localScale = new Vector3(scale.x * scaleX, scale.y, 1);
		transform.right = Quaternion.LookRotation(dir,Vector3.forward) * Vector3.forward;
    }
}
