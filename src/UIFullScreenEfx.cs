/*
 * Shows full-screen effect objects by index for a given time. ShowEfx activates the object picked
 * by the UIEfxType value and stores its end time. Update walks the shown indices backwards,
 * turning off and removing each one whose time has passed, so removing an entry does not skip the
 * next.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

public class UIFullScreenEfx : MonoBehaviour
{
    public GameObject[] efxs;

    private float[] efxEndTimes;
    private List<int> showIndexs;

    int Length = 0;

    void Awake()
    {
        if (efxs != null)
            Length = efxs.Length;

        efxEndTimes = new float[Length];
        showIndexs = new List<int>();
    }

    public void ShowEfx(UIEfxType type, float time)
    {
        int t = (int)type;
        // A type whose value is at or past the array length is ignored without any log.
        if (t >= Length)
        {
            return;
        }
        else if (efxs[t] == null)
        {
            Debugger.Log("UIEfxType："+ type +" efx is NULL!");
            return;
        }

        efxs[t].SetActive(true);

        // Times use Time.timeSinceLevelLoad, so a time of 2 started at 10 s ends after 12 s.
        efxEndTimes[t] = Time.timeSinceLevelLoad + time;

        // Showing the same type again overwrites its end time but adds a second index. Both
        // entries then end once the newer end time passes.
        showIndexs.Add(t);
    }

    void Update()
    {
        for (int i = showIndexs.Count - 1; i >= 0; i--)
        { 
            int index = showIndexs[i];

            if (Time.timeSinceLevelLoad > efxEndTimes[index])
            {
                efxs[index].SetActive(false);
                showIndexs.RemoveAt(i);
            }
        }
    }
}
