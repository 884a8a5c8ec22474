/*
 * Looks up guide config rows by step and substep through SQL text built with string.Format.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideModel
{
    public GuideModel()
    {
    }
    /// <summary>
    /// 查询当前步骤
    /// </summary>
    /// <param name="guideSetp"></param>
    public List<GuideAttr> QueryGuideAttr(int guideSetp , int guideSubStep )
    {
        // Step 2 substep 1 yields the where clause guideStep = 2 and guideSubStep = 1; callers use
        // only the first row returned.
        string sql = string.Format("select * from {0} where guideStep = {1} and guideSubStep = {2} " , GuideAttr.tableName, guideSetp, guideSubStep);
        List<GuideAttr> attrs = ConfigDataHelper.Query<GuideAttr>(sql);
        return attrs;
    }
    /// <summary>
    /// 获取subStep 的个数
    /// </summary>
    /// <param name="guideSetp"></param>
    /// <returns></returns>
    public int QueryGuideAttrSubstepCount(int guideSetp)
    {
        // Counts every row of the step; callers treat this count as the last substep number.
        string sql = string.Format("select * from {0} where guideStep = {1}  ", GuideAttr.tableName, guideSetp);
        List<GuideAttr> attrs = ConfigDataHelper.Query<GuideAttr>(sql);
        return attrs.Count;
    }
}
