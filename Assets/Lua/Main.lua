-- The game's Lua entry. Client runs this file once Lua is up and the bundle manifest is loaded,
-- then calls Main; every level load is handed on to OnLevelWasLoaded by SceneMgr.

-- Build indices of the loading scene and the Main scene (0 is the boot scene).
local LOADING_LEVEL = 1
local MAIN_LEVEL = 2

function Main()
	SceneMgr.Instance:LoadLevel("Main")
end

-- Passing through the loading scene leaves the level being played, if any: its objects,
-- listeners and screens (the battle HUD, the clearance) go before the next scene comes.
function OnLevelWasLoaded(level)
	if level == LOADING_LEVEL then
		if LevelSys.Instance:IsActive() then
			LevelSys.Instance:Exit()
			BattleMgr.Ins:Close()
			BattleMgr.Ins:UnInit()
		end
	elseif level == MAIN_LEVEL then
		HallSys.Instance:Init()
	end
end
