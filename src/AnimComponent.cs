using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the animations of a model shown outside battle (the hero in the menus).
/// </summary>
public class AnimComponent : MonoBehaviour
{
    private Animation anim;

    void Awake()
    {
        anim = GetComponent<Animation>();
        if (anim == null)
        {
            anim = GetComponentInChildren<Animation>();
        }
    }

    public void PlayAnimation(string animName)
    {
        if (anim == null)
            return;

        anim.CrossFade(animName, 0.2f, PlayMode.StopAll);
    }

    /// <summary>
    /// Plays the animation once, then calls onFinished when its clip has run through.
    /// </summary>
    public IEnumerator CanPlayAnimation(string animName, System.Action onFinished)
    {
        if (anim != null && anim[animName] != null)
        {
            anim.CrossFade(animName, 0.2f, PlayMode.StopAll);
            yield return new WaitForSeconds(anim[animName].length);
        }

        if (onFinished != null)
        {
            onFinished();
        }
    }
}
