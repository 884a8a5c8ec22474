using UnityEngine;

// 预加载时 创建出需要的资源
public class LevelEnemyPrehot : MonoBehaviour
{
    public bool bDestroySelfAfterAwake;

    // Use this for initialization
    void Awake()
    {
        if(bDestroySelfAfterAwake)
        {
            Destroy(this);
        }
    }
}
