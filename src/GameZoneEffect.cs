/*
 * Pushes scene-wide rendering settings from inspector fields: the environment cubemap as _EnvCube,
 * the sun light's culling mask, and, in play mode only, ambient light and shadow casting under
 * sceneRoot. The settings are applied on Awake and OnEnable, in the editor too. _GlobalTime is
 * reset to 0 there and advanced in every LateUpdate during play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameZoneEffect : MonoBehaviour {

	public Cubemap envCubeMap;
	public Transform sceneRoot;
	public Light sunLight;
	public Color ambientColor = Color.white;
	public float ambientIntensity = 0.5f;


	void Awake () {
		SetGlobalShaderConsts();
	}

	private void SetGlobalShaderConsts()
	{
		if (envCubeMap != null)
		{
			Shader.SetGlobalTexture("_EnvCube", envCubeMap);
		}
		if (sunLight != null)
		{
			sunLight.cullingMask = ObjectLayerMask.SunLightMask;
		}

		//以下参数可能会发生改变
		Shader.SetGlobalFloat("_GlobalTime", 0);
		if (Application.isPlaying)
		{
			RenderSettings.ambientLight = ambientColor;
			RenderSettings.ambientIntensity = ambientIntensity;
			if (sceneRoot == null)
			{
				sceneRoot = transform;
			}
			// Shadow casting under sceneRoot is switched off unless there is no SceneMgr or the
			// current level is the select level.
			if (SceneMgr.Instance != null && SceneMgr.Instance.GetCurLevelId() != SceneMgr.LevelID.SELECT_LEVEL_ID) {
                UnGfx.SetShadowRecursively(sceneRoot, UnityEngine.Rendering.ShadowCastingMode.Off, true);
			}
		}
	}

	void OnEnable()
	{
		SetGlobalShaderConsts();
	}

	void LateUpdate () {
		if (Application.isPlaying)
			Shader.SetGlobalFloat("_GlobalTime", Time.realtimeSinceStartup);
	}
}
