// Stand-in for NGUI's UIScrollView: the scrolled content's holder. ResetPosition scrolls back to
// the start, where the content was when the view woke.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 mStartPosition;

    void Awake()
    {
        mStartPosition = transform.localPosition;
    }

    public void ResetPosition()
    {
        transform.localPosition = mStartPosition;
    }
}
