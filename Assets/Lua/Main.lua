-- The game's Lua entry. Client runs this file once Lua is up and the bundle manifest is loaded,
-- then calls Main; every level load is handed on to OnLevelWasLoaded by SceneMgr.

-- Build index of the Main scene (0 is the boot scene, 1 the loading scene).
local MAIN_LEVEL = 2

function Main()
	SceneMgr.Instance:LoadLevel("Main")
end

function OnLevelWasLoaded(level)
	if level == MAIN_LEVEL then
		HallSys.Instance:Init()
	end
end
