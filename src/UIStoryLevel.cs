/*
 * Binds the story level screen's widgets, found by fixed child paths on Awake: the chapter map and
 * info panels, the battle button, the gold, exp and star labels, the target items and the reward
 * displays. The class only caches these references.
 */
using UnityEngine;

public class UIStoryLevel : UIBase
{
    public UIChapterMap chapterMap;
    public UIChapterInfo chapterInfo;
    public UIButton btnBattle;
    public UITop top;
    public UILabel lblGoldNum;
    public UILabel lblExpNum;
    public UILabel lblStarNum;
    public UITargetItem[] threeTarget;                               //3个目标玩家
    public UILabel lblRandomRewardName;
    public UITexture txtReandomReward;
    public UITexture txtChapterReward;

    private void Awake()
    {
        // UIBase's Awake runs before the lookups below.
        base.Awake();
        chapterMap = transform.Find("ChapterMap").GetComponent<UIChapterMap>();
        chapterInfo = transform.Find("ChapterInfo").GetComponent<UIChapterInfo>();
        btnBattle = transform.Find("LevelInfo/btnBattle").GetComponent<UIButton>();
        lblGoldNum = transform.Find("LevelInfo/Gold/lblNum").GetComponent<UILabel>();
        lblExpNum = transform.Find("LevelInfo/Exp/lblNum").GetComponent<UILabel>();
        // The star label and the chapter reward texture sit under the ChapterMap subtree, so they
        // are reached through the same object that holds the UIChapterMap.
        lblStarNum = transform.Find("ChapterMap/bottom/BoxReward/lblNum").GetComponent<UILabel>();
        top = transform.Find("Top").GetComponent<UITop>();
        threeTarget = transform.Find("LevelInfo/Target").GetComponentsInChildren<UITargetItem>();
        lblRandomRewardName = transform.Find("LevelInfo/RandomReward/lblRandomRewardName").GetComponent<UILabel>();
        txtReandomReward = transform.Find("LevelInfo/RandomReward/txtReandomReward").GetComponent<UITexture>();

        txtChapterReward = transform.Find("ChapterMap/bottom/BoxReward/txtBox").GetComponent<UITexture>();
    }
}
