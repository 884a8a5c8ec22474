namespace rallario
{
    /// <summary>
    /// The command id in a packet's head. Each response is its request + 1: HttpHelper tags a
    /// request with that number so a failed request reaches the response's listeners.
    /// </summary>
    public enum CSCmdType
    {
        CS_GET_PLAYER_DATA_REQ = 1001,
        CS_GET_PLAYER_DATA_RES = 1002,
        CS_RAND_NAME_REQ = 1003,
        CS_RAND_NAME_RES = 1004,
        CS_RANDNAME_REQ = CS_RAND_NAME_REQ,
        CS_CREATE_ROLE_REQ = 1005,
        CS_CREATE_ROLE_RES = 1006,
        CS_QUERY_SHOP_REQ = 1007,
        CS_QUERY_SHOP_RES = 1008,
        CS_BUY_GOODS_REQ = 1009,
        CS_BUY_GOODS_RES = 1010,
        GET_SERVER_TIME_REQ = 1011,
        GET_SERVER_TIME_RES = 1012,

        CS_MATCH_REQ = 2001,
        CS_MATCH_RES = 2002,
        CS_ENTER_FIGHT_REQ = 2003,
        CS_ENTER_FIGHT_RES = 2004,
        CS_END_FIGHT_REQ = 2005,
        CS_END_FIGHT_RES = 2006,
        CS_QUERY_RANK_REQ = 2007,
        CS_QUERY_RANK_RES = 2008,
        CS_UPLOAD_SCORE_REQ = 2009,
        CS_UPLOAD_SCORE_RES = 2010,
        CS_QUERY_REWARD_STATE_REQ = 2011,
        CS_QUERY_REWARD_STATE_RES = 2012,
        CS_GET_SCORE_REWARD_REQ = 2013,
        CS_GET_SCORE_REWARD_RES = 2014,
    }
}
