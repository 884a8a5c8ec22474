/*
 * Maps integer hash keys to UserRender objects, where Set adds or overwrites an entry and Get
 * returns null for keys never set.
 */
using System.Collections.Generic;
using UnityEngine;


public class UserUI
{
    private Dictionary<int, UserRender> _uu = new Dictionary<int, UserRender>();

    public void Set(int iHash, UserRender uu)
    {
        if (_uu.ContainsKey(iHash))
        {
            _uu[iHash] = uu;
        }
        else
        {
            _uu.Add(iHash, uu);
        }
    }
    public UserRender Get(int iHash)
    {
        if (_uu.ContainsKey(iHash))
        {
            return _uu[iHash];
        }
        return null;
    }
}
