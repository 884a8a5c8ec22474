using UnityEngine;

/// <summary>
/// Turns a living, updated agent's body toward the yaw of its desired rotation, at RotationSpeed
/// (the local player's controls turn it at once).
/// </summary>
public class ComponentBody : MonoBehaviour
{
    public float RotationSpeed = 10f;

    private Agent owner;

    void Awake()
    {
        owner = GetComponent<Agent>();
    }

    void Update()
    {
        if (!owner.IsAlive || owner.BlackBoard.DontUpdate || owner.BlackBoard.MotionType == MotionEnumType.Roll)
            return;

        Quaternion yaw = Quaternion.Euler(0f, owner.BlackBoard.Desires.Rotation.eulerAngles.y, 0f);
        transform.rotation = Quaternion.Slerp(transform.rotation, yaw, Mathf.Clamp01(RotationSpeed * Time.deltaTime));
    }
}
