/// <summary>
/// Runs one guide sub-step described by a GuideAttr. DealGuideAction frees the previous main
/// action, lays out the guide UI unless the type is "camera", and saves progress if asked. It then
/// creates and performs the pre-action and the main action. Only the main action is kept for later
/// freeing. Actions call DealPostAction when they complete, which runs the attr's post-action.
/// CreateAtion maps the type strings to action classes.
/// </summary>
public class GuideActionMgr
{
    /// <summary>
    /// The constructor sets this, so the most recently constructed manager is the one used.
    /// </summary>
    public static GuideActionMgr Instance { get; private set;}

    private GuideBaseAction guideAction;

    public GuideActionMgr()
    {
        Instance = this;
    }

    public void FreeAction()
    {
        if (guideAction != null)
        {
            guideAction.FreeAction();
            guideAction = null;
        }
    }

    public void DealGuideAction(GuideAttr attr)
    {
        // Freeing first lets the previous action restore its rocker hooks and reparented widgets,
        // and restart AI, before the new layout.
        FreeAction();
        if (!attr.actionType.Equals("camera"))
        {
            GuideMgr.Instance.uiGuide.dealGuideAttrLayout(attr);
        }
        // When save is 1, the step is recorded as progress and reported to statistics.
        if (attr.save == 1)
        {
            GuideRecordMgr.Instance.SetGuideStep(attr.guideStep);
            DataStatistics.StatisticsGuideChange(attr.guideStep);
        }
        string preActionType = attr.preActionType;
        if (preActionType != null && !preActionType.Equals(string.Empty))
        {
            // The pre-action is not stored, so this manager never calls FreeAction on it.
            GuideBaseAction preGuideAction = CreateAtion(preActionType);
            preGuideAction.InitGuideAttr(attr);
            preGuideAction.PerformAction(attr.preActionParam);
        }
        string actionType = attr.actionType;
        if (actionType != null && !actionType.Equals(string.Empty))
        {
            guideAction = CreateAtion(actionType);
            guideAction.InitGuideAttr(attr);
            guideAction.PerformAction(attr.actionParam);
        }        
    }

    public void DealPostAction(GuideAttr attr)
    {
        string postActionType = attr.postActionType;
        if (postActionType != null && !postActionType.Equals(string.Empty))
        {

            // Post-actions are created fresh on each call and are not stored.
            GuideBaseAction postGuideAction = CreateAtion(postActionType);
            postGuideAction.InitGuideAttr(attr);
            postGuideAction.PerformAction(attr.postActionParam);
        }
    }

    public GuideBaseAction CreateAtion(string actionType)
    {
        // Matching is exact and case-sensitive. Any unrecognized string falls back to MovieAction,
        // which finishes the sub-step after one second.
        GuideBaseAction guideAction = null;
        if (actionType.Equals("cutscene"))
        {
            guideAction = new MovieAction();
        }
        else if (actionType.Equals("hideui"))
        {
            guideAction = new HideUIAction();
        }
        else if (actionType.Equals("showui"))
        {
            guideAction = new ShowUIAction();
        }
        else if (actionType.Equals("move"))
        {
            guideAction = new MoveAction();
        }
        else if (actionType.Equals("rotate"))
        {
            guideAction = new RotateAction();
        }
        else if (actionType.Equals("click"))
        {
            guideAction = new ClickAction();
        }
        else if (actionType.Equals("aim"))
        {
            guideAction = new AimShotAction();
        }
        else if (actionType.Equals("kill"))
        {
            guideAction = new KillAction();
        }
        else if (actionType.Equals("camera"))
        {
            guideAction = new CameraAction();
        }
        else if (actionType.Equals("enter"))
        {
            guideAction = new EnterVehiclerAction();
        }
        else if (actionType.Equals("switchweapon"))
        {
            guideAction = new SwitchWeaponAction();
        }
        else if (actionType.Equals("welcome"))
        {
            guideAction = new SwitchWeaponAction();
        }
        else
        {
            guideAction = new MovieAction();
        }
        return guideAction;
    }
}
