/*
 * Holds the scene path prefix that guide code uses to find UI objects.
 */
using UnityEngine;

public class GuideDefine{
	public const string GUIDEUI_ROOT_PATH = "Client/UI Root/";
    public GuideDefine()
    {
    }
}
