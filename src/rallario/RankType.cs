namespace rallario
{
    /// <summary>
    /// A ranking's rank_type. The endless ranking is the wave ranking: the endless mode uploads
    /// its score as RT_WAVE, queries RT_ENDLESS, and its rank view shows waves for RT_WAVE.
    /// </summary>
    public enum RankType
    {
        RT_PVP = 1,
        RT_ENDLESS = 2,
        RT_WAVE = RT_ENDLESS,
    }
}
