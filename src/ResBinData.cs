/*
 * Initialize forwards to LoadBinConfig; UnInitialize and LoadBinConfig have empty bodies.
 */
using UnityEngine;
using ProtoBuf;

public class ResBinData
{

    public ResBinData()
    {

    }

    public void Initialize()
    {
        LoadBinConfig();
    }

    public void UnInitialize()
    {

    }


    private void LoadBinConfig()
    {
    }

}
