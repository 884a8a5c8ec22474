/// <summary>
/// Base of every guide action: performing stops all AI and freeing restarts it, so overrides call
/// base to keep the pause and resume paired.
/// </summary>
public class GuideBaseAction
{
    public GuideAttr guideAttr;

    public virtual void PerformAction(string param)
    {
        AISystem.Instance.StopAllAI();
    }

    public virtual void FreeAction()
    {
        AISystem.Instance.StartAllAI();
    }

    public virtual void InitGuideAttr(GuideAttr attr)
    {
        //nothing to do
    }
}
