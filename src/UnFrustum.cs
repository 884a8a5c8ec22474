/*
 * Stores six float bounds (left, right, top, bottom, near, far) and an ortho flag, copied
 * unchanged from the constructor into public fields.
 */
using UnityEngine;

public class UnFrustum
{
    public float left;
    public float right;
    public float top;
    public float bottom;
    public float near;
    public float far;
    public bool ortho;
    public UnFrustum(float fLeft, float fRight, float fTop, float fBottom, float fNear, float fFar, bool bOrtho)
    {
        left = fLeft;
        right = fRight;
        top = fTop;
        bottom = fBottom;
        near = fNear;
        far = fFar;
        ortho = bOrtho;
    }

}
