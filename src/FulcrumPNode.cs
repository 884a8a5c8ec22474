/*
 * Each frame, eases node's rotation toward ful's OutQuaternion by rotSpeed times frame time.
 */
using UnityEngine;

public class FulcrumPNode : MonoBehaviour
{
    [SerializeField]
    float rotSpeed;

    [SerializeField]
    Transform node;

    [SerializeField]
    Fulcrum ful;

    private void Update()
    {
        if (node && ful)
        {
            node.rotation = Quaternion.Slerp(node.rotation, ful.OutQuaternion, Time.deltaTime * rotSpeed);
        }
    }
}
