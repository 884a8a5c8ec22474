-- The configuration database as SQL text: SimpleSQLManager runs it into a working SQLite file
-- under persistentDataPath on the first start. Schema: one table per configuration class of
-- src/ (the class's tableName, its fields as columns, the [PrimaryKey] id).

CREATE TABLE AccountInfo (id INTEGER PRIMARY KEY, heroId INTEGER, gold INTEGER, diamond INTEGER, weapon1 INTEGER, weapon2 INTEGER, weapon3 INTEGER, weapon4 INTEGER, items1Num INTEGER, items2Num INTEGER, items3Num INTEGER, sensitivity INTEGER, music INTEGER, soundEffect INTEGER, unlockLevel INTEGER, guide INTEGER, aim INTEGER, fire INTEGER);
CREATE TABLE AppearLensInfo (id INTEGER PRIMARY KEY, anim TEXT, discript TEXT);
CREATE TABLE chapterReward (id INTEGER PRIMARY KEY, chapterId INTEGER, difficultyId INTEGER, levelName TEXT, rewardId INTEGER);
CREATE TABLE CommonConfig (id INTEGER PRIMARY KEY, param1 TEXT, param2 TEXT);
CREATE TABLE Cost (id INTEGER PRIMARY KEY, describe TEXT, totalNum INTEGER, type1 INTEGER, id1 INTEGER, num1 INTEGER, type2 INTEGER, id2 INTEGER, num2 INTEGER, type3 INTEGER, id3 INTEGER, num3 INTEGER, type4 INTEGER, id4 INTEGER, num4 INTEGER, type5 INTEGER, id5 INTEGER, num5 INTEGER);
CREATE TABLE CutSceneAttr (id INTEGER PRIMARY KEY, levelId INTEGER, name TEXT, groupId INTEGER, flockId INTEGER, time REAL, isLevelOver INTEGER, bgrMusic TEXT);
CREATE TABLE DropConfig (id INTEGER PRIMARY KEY, describe TEXT, type1 INTEGER, id1 INTEGER, num1 INTEGER, weight1 INTEGER, type2 INTEGER, id2 INTEGER, num2 INTEGER, weight2 INTEGER, type3 INTEGER, id3 INTEGER, num3 INTEGER, weight3 INTEGER, type4 INTEGER, id4 INTEGER, num4 INTEGER, weight4 INTEGER, type5 INTEGER, id5 INTEGER, num5 INTEGER, weight5 INTEGER);
CREATE TABLE EnemyAi (id INTEGER PRIMARY KEY, aiPath INTEGER, attackRange REAL, guardRange REAL, attackInterval TEXT, attackTime TEXT, reload REAL, patrolStayPoint TEXT, patrolStayTime TEXT, viewFOV REAL);
CREATE TABLE EnemyAttr (id INTEGER PRIMARY KEY, modelId INTEGER, type INTEGER, name TEXT, boss INTEGER, level INTEGER, hp INTEGER, defense INTEGER, runSpeed REAL, walkSpeed REAL, weaponIds TEXT, aiId INTEGER, itemId INTEGER, itemPower INTEGER, itemIntervalTime INTEGER, dropId INTEGER, points INTEGER, dropBlessId INTEGER, attack INTEGER, hitProbability INTEGER, pic TEXT, skillSeq INTEGER);
CREATE TABLE EnemyCloseup (id INTEGER PRIMARY KEY, enemyDesc TEXT, name TEXT, type TEXT);
CREATE TABLE ExpConfig (id INTEGER PRIMARY KEY, level INTEGER, exp INTEGER);
CREATE TABLE Goods (id INTEGER PRIMARY KEY, showType INTEGER, describe TEXT, wordDescribe TEXT, buyLimit INTEGER, unit INTEGER, price REAL, priceZfb REAL, priceWx REAL, SdkBuy TEXT, rewardId INTEGER);
CREATE TABLE GuideAttr (id INTEGER PRIMARY KEY, guideStep INTEGER, guideSubStep INTEGER, startMode TEXT, activeCondition TEXT, condition TEXT, actionType TEXT, angle INTEGER, actionParam TEXT, blackType INTEGER, blueBgType INTEGER, maskType INTEGER, triggerFinish TEXT, save INTEGER, preActionType TEXT, preActionParam TEXT, postActionType TEXT, postActionParam TEXT, guideContentType INTEGER, guideContentPosition TEXT, guideContent TEXT, guideContentSize TEXT, arrowType INTEGER, fingerPosition TEXT, guideReminderType INTEGER, guideReminderSize TEXT, guideReminderContent TEXT, isNextIndex INTEGER);
CREATE TABLE Hero (id INTEGER PRIMARY KEY, heroLevel INTEGER, heroExp INTEGER);
CREATE TABLE HonorShop (id INTEGER PRIMARY KEY, name TEXT, objectFrame TEXT, pic TEXT, goodsType INTEGER);
CREATE TABLE Inactive (id INTEGER PRIMARY KEY, inactive INTEGER, rewardId INTEGER);
CREATE TABLE Items (id INTEGER PRIMARY KEY, type INTEGER, name TEXT, describe TEXT, get TEXT, pic TEXT, price TEXT, popup INTEGER);
CREATE TABLE ItemsUse (id TEXT PRIMARY KEY, name TEXT, range TEXT, damage TEXT);
CREATE TABLE LevelAttr (id INTEGER PRIMARY KEY, levelType INTEGER, chapter INTEGER, difficultyId INTEGER, sceneName TEXT, levelDataName TEXT, name TEXT, sceneIcon TEXT, lifeTimeInS INTEGER, reviveMaxCount INTEGER, levelDescription TEXT, loadingPic TEXT, bgMscName TEXT, rewardGold INTEGER, rewardExp INTEGER, randomReward INTEGER, unlock1 INTEGER, unlock2 INTEGER, mission1 INTEGER, mission1Parm TEXT, mission1explain TEXT, mission2 INTEGER, mission2Parm TEXT, mission2explain TEXT, mission3 INTEGER, mission3Parm TEXT, mission3explain TEXT, victoryCondition TEXT, victoryParm1 TEXT, victoryParm2 TEXT, levelTrigger TEXT, triggerID TEXT, nextLevel INTEGER, showWaveTips INTEGER, guideIndex INTEGER);
CREATE TABLE LevelEndless (id INTEGER PRIMARY KEY, levelId INTEGER, wave INTEGER, round INTEGER, enemyNumber INTEGER, spawnDelay REAL, enemy TEXT, birthPoint INTEGER);
CREATE TABLE LevelTarget (id INTEGER PRIMARY KEY, levelID INTEGER, triggerType TEXT, triggerParam1 TEXT, triggerParam2 TEXT, behaviorType TEXT, behaviorParam1 TEXT, behaviorParam2 TEXT);
CREATE TABLE Mission (id TEXT PRIMARY KEY, missionType TEXT, missionTypeDescribe TEXT, missionTypeSub TEXT, missionDescribe TEXT, missionParmA TEXT, missionParmB TEXT);
CREATE TABLE MissionConfig (id INTEGER PRIMARY KEY, nextid INTEGER, preid INTEGER, levelcondition INTEGER, missionType INTEGER, initState INTEGER, missionComplete INTEGER, missionMainType INTEGER, missionDescribe TEXT, missionCompleteType INTEGER, missionCompleteNum INTEGER, rewardId INTEGER, inactive INTEGER, goopenui TEXT, "order" INTEGER);
CREATE TABLE MissionDay (id INTEGER PRIMARY KEY, missionType INTEGER, missionComplete INTEGER, missionMainType INTEGER, missionDescribe TEXT, missionCompleteType INTEGER, missionCompleteNum INTEGER, rewardId INTEGER, inactive INTEGER);
CREATE TABLE ModelRes (id INTEGER PRIMARY KEY, name TEXT, resPath TEXT);
CREATE TABLE PlayerAttr (id INTEGER PRIMARY KEY, heroModel INTEGER, heroName TEXT, heroDescribe TEXT, pic TEXT, heroExtra TEXT, heroCombat INTEGER, heroHp INTEGER, runSpeed REAL, walkSpeed REAL, heroDef INTEGER, heroSex INTEGER, hpExtra INTEGER, defExtra INTEGER, skillSeq INTEGER);
CREATE TABLE PushGunConfig (id INTEGER PRIMARY KEY, step INTEGER, gunid INTEGER, describe TEXT, level INTEGER, batch INTEGER);
CREATE TABLE PvpEnemyAi (id INTEGER PRIMARY KEY, aiPath INTEGER, attackRange REAL, attackInterval TEXT, attackTime TEXT, reload REAL, rotateShootRate INTEGER, rotateRadius INTEGER, rotateShootTime INTEGER, hitRate INTEGER, maxDevAngle INTEGER, MoveHitRate INTEGER, MoveMaxDevAngle INTEGER, fightBackRate INTEGER, fightBackMaxangle INTEGER, fightBackDis INTEGER, fightBackCD INTEGER, pvpSightFov INTEGER, pvpSightDis INTEGER, findVisibleEnemy INTEGER, RobotCDTime REAL);
CREATE TABLE PVPGrad (id INTEGER PRIMARY KEY, pointDown INTEGER, pointUp INTEGER, gradName TEXT, gradIcon TEXT, rewardId INTEGER);
CREATE TABLE PVPGradReward (id INTEGER PRIMARY KEY, pointDown INTEGER, pointUp INTEGER, gradName TEXT, gradIcon TEXT, reward INTEGER);
CREATE TABLE PVPMatching (id INTEGER PRIMARY KEY, scoreCondition TEXT, enemyIds TEXT);
CREATE TABLE PVPMate (id INTEGER PRIMARY KEY, num INTEGER, pointDowm INTEGER, pointUp INTEGER, pointDownAi INTEGER, pointUpAi INTEGER, hpDown INTEGER, hpUp INTEGER, damageDowm INTEGER, damageUp INTEGER, lvDowm INTEGER, lvUp INTEGER, aiId TEXT, gun TEXT, rolePolice TEXT, roleBandit TEXT);
CREATE TABLE Reward (id INTEGER PRIMARY KEY, describe TEXT, totalNum INTEGER, type1 INTEGER, id1 INTEGER, num1 INTEGER, type2 INTEGER, id2 INTEGER, num2 INTEGER, type3 INTEGER, id3 INTEGER, num3 INTEGER, type4 INTEGER, id4 INTEGER, num4 INTEGER, type5 INTEGER, id5 INTEGER, num5 INTEGER);
CREATE TABLE Shop (id INTEGER PRIMARY KEY, type INTEGER, name TEXT, shopType INTEGER, maxPower TEXT, price REAL, objectFrame TEXT, pic TEXT, describe TEXT, dataId INTEGER, goodsId INTEGER, notsaleIcon INTEGER, notsaleDescribe TEXT, maxFighting INTEGER);
CREATE TABLE SignIn (id INTEGER PRIMARY KEY, rewardDay INTEGER, rewardId INTEGER, rewardPic TEXT, text TEXT);
CREATE TABLE SkillItem (id INTEGER PRIMARY KEY, graphData TEXT, des TEXT, impactType INTEGER, impactValue REAL, raiseCondition TEXT, weight INTEGER, cd REAL);
CREATE TABLE SkillSeq (id INTEGER PRIMARY KEY, skills TEXT, seq TEXT, delay TEXT, des TEXT);
CREATE TABLE SwitchAttr (id INTEGER PRIMARY KEY, model TEXT, active INTEGER, notifyId INTEGER, notifyManner TEXT, param1 TEXT, param2 TEXT);
CREATE TABLE TankConfig (id INTEGER PRIMARY KEY, tankName TEXT, tankType INTEGER, tankIcon INTEGER, tankPic TEXT, tankIntroduce TEXT, tankModel TEXT, soundReload TEXT, soundFire TEXT, fireEffect TEXT, trajectoryRffect TEXT, meshEffect TEXT, cameraX REAL, cameraY REAL, cameraZ REAL);
CREATE TABLE TankData (id INTEGER PRIMARY KEY, tankId INTEGER, tankLv INTEGER, tankLvUpCostId INTEGER, tankSpeedNomal REAL, tankSpeedTurn REAL, range REAL, firePower INTEGER, penetrate REAL, crit REAL, fireRate INTEGER, magazineSize INTEGER, reloadSpeed REAL, accuracy REAL, recoil REAL, critDamage REAL, headshotDamage REAL, tankPenetrate REAL, bulletNum INTEGER, accuracyAngle REAL, stabilityAngle REAL, maxUpValue REAL, upValue REAL, downValue REAL, shakeValue REAL, backSpeed REAL, aimFov REAL, aimAngle REAL, diffuseRatio REAL, skewRatio REAL, increaseSpped REAL, decreaseSpeed REAL, ballisticId REAL, buffId INTEGER, accuracyShoot INTEGER);
CREATE TABLE TankDataEnemy (id INTEGER PRIMARY KEY, tankId INTEGER, tankLv INTEGER, tankLvUpCostId INTEGER, tankSpeedNomal REAL, tankSpeedTurn REAL, range REAL, firePower INTEGER, penetrate REAL, crit REAL, fireRate INTEGER, magazineSize INTEGER, reloadSpeed REAL, accuracy REAL, recoil REAL, critDamage REAL, headshotDamage REAL, tankPenetrate REAL, bulletNum INTEGER, accuracyAngle REAL, stabilityAngle REAL, maxUpValue REAL, upValue REAL, downValue REAL, shakeValue REAL, backSpeed REAL, aimFov REAL, aimAngle REAL, diffuseRatio REAL, skewRatio REAL, increaseSpped REAL, decreaseSpeed REAL, ballisticId REAL, buffId INTEGER, accuracyShoot INTEGER);
CREATE TABLE WeaponConfig (id INTEGER PRIMARY KEY, weaponType INTEGER, projectileType INTEGER, weaponOrder INTEGER, weaponQuality INTEGER, weaponPieces INTEGER, typeName TEXT, weaponName TEXT, weaponShow INTEGER, weaponIcon TEXT, weaponPic TEXT, goodsId INTEGER, weaponIntroduce TEXT, weaponModel TEXT, trajectoryRffect TEXT, cameraX REAL, cameraY REAL, cameraZ REAL, uiCameraX REAL, uiCameraY REAL, skillId INTEGER, cameraInfo TEXT, radius INTEGER, maxAngleParam REAL, precision REAL, timesSpreadAgle REAL, retractTime REAL, ridiusParam REAL, fireActionType TEXT, sightType TEXT, maxUp REAL, maxLr REAL, timeUpAngel REAL, timeLrAngel REAL, combat REAL);
CREATE TABLE WeaponData (id INTEGER PRIMARY KEY, weaponId INTEGER, weaponLv INTEGER, weaponLvUpCostId INTEGER, firePower REAL, penetrate REAL, crit REAL, fireRate REAL, magazineSize INTEGER, reloadTime REAL, accuracy REAL, recoil REAL, critDamage REAL, headshotDamage REAL, weaponPenetrate REAL, bulletNum INTEGER, accuracyAngle REAL, stabilityAngle REAL, maxUpValue REAL, upValue REAL, downValue REAL, shakeValue REAL, backSpeed REAL, aimFov REAL, aimAngle REAL, diffuseRatio REAL, skewRatio REAL, increaseSpped REAL, decreaseSpeed REAL, accuracyShoot INTEGER, speed REAL, impactRange REAL, ballisticId INTEGER, buffId INTEGER);
CREATE TABLE WeaponDataEnemy (id INTEGER PRIMARY KEY, weaponId INTEGER, weaponLv INTEGER, weaponLvUpCostId INTEGER, firePower REAL, penetrate REAL, crit REAL, fireRate REAL, magazineSize INTEGER, reloadTime REAL, accuracy REAL, recoil REAL, critDamage REAL, headshotDamage REAL, weaponPenetrate REAL, bulletNum INTEGER, accuracyAngle REAL, stabilityAngle REAL, maxUpValue REAL, upValue REAL, downValue REAL, shakeValue REAL, backSpeed REAL, aimFov REAL, aimAngle REAL, diffuseRatio REAL, skewRatio REAL, increaseSpped REAL, decreaseSpeed REAL, accuracyShoot INTEGER, speed REAL, impactRange REAL, ballisticId INTEGER, buffId INTEGER);
CREATE TABLE WeaponInitial (id INTEGER PRIMARY KEY, weaponId INTEGER, weaponOrder INTEGER, weaponQuality INTEGER, weaponName TEXT, weaponQualityCostNum INTEGER, firePower INTEGER, penetrate REAL, crit REAL, fireRate REAL, magazineSize INTEGER, reloadSpeed REAL, accuracy REAL, recoil REAL, critDamage REAL, headshotDamage INTEGER, weaponPenetrate REAL, bulletNum INTEGER, accuracyAngle REAL, stabilityAngle REAL, maxUpValue REAL, upValue REAL, downValue REAL, shakeValue REAL, backSpeed REAL, aimFov REAL, aimAngle REAL, diffuseRatio REAL, skewRatio REAL, increaseSpped REAL, decreaseSpeed REAL, ballisticId INTEGER, buffId INTEGER, buffChance REAL, accuracyShoot INTEGER, speed REAL, impactRange REAL);
CREATE TABLE WeaponLvupCost (id INTEGER PRIMARY KEY, level INTEGER, cost INTEGER);
CREATE TABLE WeaponPromote (id INTEGER PRIMARY KEY, weaponId INTEGER, weaponOrder INTEGER, weaponQuality INTEGER, weaponName TEXT, firePower REAL, penetrate REAL, crit REAL, fireRate REAL, magazineSize REAL, reloadSpeed REAL, accuracy REAL, recoil REAL);

-- Rows: the plainest that let the start and the main menu run. Ids follow the code's rules:
-- a weapon's stats row (WeaponInitial, WeaponPromote) has id = weaponId*1000 + order*100 + grade,
-- AccountInfo.weapon1 packs the starting gun the same way, ModelRes ids are hero ids, ExpConfig
-- ids are player levels, WeaponLvupCost ids are weapon levels. Goods/Reward/Cost types are
-- GoodsFactory.Types (1 diamond, 2 gold, 3 gun, 4 item, 5 role, 7 VIP, 8 RMB).

INSERT INTO AccountInfo VALUES (1, 1, 5000, 200, 1101100, -1, -1, -1, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1);

INSERT INTO PlayerAttr VALUES (1, 1, 'Ranger', 'A soldier of the front line.', 'UI/Texture/Hero/hero_1', '', 1100, 1000, 5.0, 2.5, 10, 1, 20, 1, 0);
INSERT INTO PlayerAttr VALUES (2, 2, 'Scout', 'Fast and light.', 'UI/Texture/Hero/hero_2', '', 1150, 900, 5.5, 2.8, 25, 2, 18, 2, 0);

INSERT INTO ModelRes VALUES (1, 'Hero_1', 'Prefabs/Actor/Player/Hero_1');
INSERT INTO ModelRes VALUES (2, 'Hero_2', 'Prefabs/Actor/Player/Hero_2');

INSERT INTO Hero VALUES (1, 1, 0);

INSERT INTO ExpConfig VALUES (1, 1, 100);
INSERT INTO ExpConfig VALUES (2, 2, 300);
INSERT INTO ExpConfig VALUES (3, 3, 600);
INSERT INTO ExpConfig VALUES (4, 4, 1000);

INSERT INTO WeaponConfig (id, weaponType, projectileType, weaponOrder, weaponQuality, weaponPieces, typeName, weaponName, weaponShow, weaponIcon, weaponPic, goodsId, weaponIntroduce, weaponModel, trajectoryRffect, cameraX, cameraY, cameraZ, uiCameraX, uiCameraY, skillId, cameraInfo, radius, maxAngleParam, precision, timesSpreadAgle, retractTime, ridiusParam, fireActionType, sightType, maxUp, maxLr, timeUpAngel, timeLrAngel, combat)
VALUES (1101, 1, 1, 1, 0, 501, 'Rifle', 'Rifle R1', 1, 'UI/Texture/Weapon/icon_1101', 'UI/Texture/Weapon/pic_1101', 0, 'A plain assault rifle.', 'Prefabs/Gun/Gun_1101', '', 0, 0, 0, 0, 0, 0, '', 10, 1.0, 1.0, 0.5, 0.2, 1.0, 'Auto', 'Red', 3.0, 1.0, 0.1, 0.1, 1.0);
INSERT INTO WeaponConfig (id, weaponType, projectileType, weaponOrder, weaponQuality, weaponPieces, typeName, weaponName, weaponShow, weaponIcon, weaponPic, goodsId, weaponIntroduce, weaponModel, trajectoryRffect, cameraX, cameraY, cameraZ, uiCameraX, uiCameraY, skillId, cameraInfo, radius, maxAngleParam, precision, timesSpreadAgle, retractTime, ridiusParam, fireActionType, sightType, maxUp, maxLr, timeUpAngel, timeLrAngel, combat)
VALUES (1201, 2, 1, 2, 0, 502, 'Shotgun', 'Shotgun S1', 1, 'UI/Texture/Weapon/icon_1201', 'UI/Texture/Weapon/pic_1201', 703, 'Short range, wide spread.', 'Prefabs/Gun/Gun_1201', '', 0, 0, 0, 0, 0, 0, '', 10, 1.0, 1.0, 0.5, 0.2, 1.0, 'Single', 'Red', 5.0, 2.0, 0.2, 0.2, 1.2);

INSERT INTO WeaponInitial (id, weaponId, weaponOrder, weaponQuality, weaponName, weaponQualityCostNum, firePower, penetrate, crit, fireRate, magazineSize, reloadSpeed, accuracy, recoil, critDamage, headshotDamage, weaponPenetrate, bulletNum, accuracyAngle, stabilityAngle, maxUpValue, upValue, downValue, shakeValue, backSpeed, aimFov, aimAngle, diffuseRatio, skewRatio, increaseSpped, decreaseSpeed, ballisticId, buffId, buffChance, accuracyShoot, speed, impactRange)
VALUES (1101100, 1101, 1, 0, 'Rifle R1', 511, 30, 0.1, 0.05, 10, 30, 2.0, 0.8, 0.3, 1.5, 20, 0, 1, 2.0, 1.0, 3.0, 0.3, 0.5, 0.2, 1.0, 40, 1.0, 0.1, 0.1, 1.0, 1.0, 0, 0, 0, 1, 0, 0);
INSERT INTO WeaponInitial (id, weaponId, weaponOrder, weaponQuality, weaponName, weaponQualityCostNum, firePower, penetrate, crit, fireRate, magazineSize, reloadSpeed, accuracy, recoil, critDamage, headshotDamage, weaponPenetrate, bulletNum, accuracyAngle, stabilityAngle, maxUpValue, upValue, downValue, shakeValue, backSpeed, aimFov, aimAngle, diffuseRatio, skewRatio, increaseSpped, decreaseSpeed, ballisticId, buffId, buffChance, accuracyShoot, speed, impactRange)
VALUES (1201200, 1201, 2, 0, 'Shotgun S1', 512, 90, 0.1, 0.05, 2, 8, 3.0, 0.5, 0.6, 1.5, 30, 0, 8, 6.0, 2.0, 5.0, 0.6, 0.5, 0.4, 1.0, 45, 2.0, 0.3, 0.1, 1.0, 1.0, 0, 0, 0, 8, 0, 0);

INSERT INTO WeaponPromote VALUES (1101100, 1101, 1, 0, 'Rifle R1', 2, 0.005, 0.002, 0.1, 0.2, -0.02, 0.005, -0.005);
INSERT INTO WeaponPromote VALUES (1201200, 1201, 2, 0, 'Shotgun S1', 5, 0.005, 0.002, 0.02, 0, -0.03, 0.005, -0.005);

INSERT INTO WeaponLvupCost VALUES (1, 1, 100);
INSERT INTO WeaponLvupCost VALUES (2, 2, 150);
INSERT INTO WeaponLvupCost VALUES (3, 3, 200);
INSERT INTO WeaponLvupCost VALUES (4, 4, 300);

INSERT INTO Items VALUES (1001, 2, 'Medkit', 'Restores health in battle.', 'Shop', 'UI/Texture/Item/item_1001', '100', 0);
INSERT INTO Items VALUES (1002, 2, 'Grenade', 'Thrown in battle; bursts where it lands.', 'Shop', 'UI/Texture/Item/item_1002', '200', 0);
INSERT INTO Items VALUES (2101, 3, 'Rifle parts', 'Parts to build a rifle.', 'Battle', 'UI/Texture/Item/item_2101', '0', 0);
INSERT INTO Items VALUES (2201, 3, 'Shotgun parts', 'Parts to build a shotgun.', 'Battle', 'UI/Texture/Item/item_2201', '0', 0);
INSERT INTO Items VALUES (3001, 4, 'Upgrade core', 'Raises a weapon''s grade.', 'Battle', 'UI/Texture/Item/item_3001', '0', 0);

INSERT INTO Cost VALUES (501, 'Rifle parts x30', 1, 4, 2101, 30, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Cost VALUES (502, 'Shotgun parts x30', 1, 4, 2201, 30, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Cost VALUES (511, 'Upgrade core x10', 1, 4, 3001, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Cost VALUES (512, 'Upgrade core x20', 1, 4, 3001, 20, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);

INSERT INTO LevelAttr (id, levelType, chapter, difficultyId, sceneName, levelDataName, name, sceneIcon, lifeTimeInS, reviveMaxCount, levelDescription, loadingPic, bgMscName, rewardGold, rewardExp, randomReward, unlock1, unlock2, mission1, mission1Parm, mission1explain, mission2, mission2Parm, mission2explain, mission3, mission3Parm, mission3explain, victoryCondition, victoryParm1, victoryParm2, levelTrigger, triggerID, nextLevel, showWaveTips, guideIndex) VALUES
 (110101, 1, 1, 1, 'Level_1', 'level_110101', 'Outpost', 'UI/Texture/Level/icon_110101', 300, 1, 'Clear the outpost.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 200, 50, 1101, -1, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 110102, 0, 2),
 (110102, 1, 1, 1, 'Level_1', 'level_110102', 'Bridge', 'UI/Texture/Level/icon_110102', 300, 1, 'Hold the bridge.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 220, 60, 1201, 110101, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 110103, 0, 0),
 (110103, 1, 1, 1, 'Level_1', 'level_110103', 'Depot', 'UI/Texture/Level/icon_110103', 300, 1, 'Take the depot.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 250, 70, 1201, 110102, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 110104, 0, 0),
 (140101, 2, 1, 1, 'Level_2', 'level_140101', 'Endless', 'UI/Texture/Level/icon_140101', 0, 0, 'Survive the waves.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 0, 0, 1402, 110103, -1, 0, '', '', 0, '', '', 0, '', '', 'Wave', '', '', '', '', 0, 1, 0),
 (150101, 6, 1, 1, 'Level_2', 'level_150101', 'Challenge', 'UI/Texture/Level/icon_150101', 180, 0, 'Beat the clock.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 300, 80, 0, 110102, -1, 0, '', '', 0, '', '', 0, '', '', 'KillAllEnemy', '', '', '', '', 0, 0, 0),
 (160101, 3, 1, 1, 'Level_3', 'level_160101', 'Arena', 'UI/Texture/Level/icon_160101', 180, 0, 'Face another player.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 0, 0, 0, 110103, -1, 0, '', '', 0, '', '', 0, '', '', 'KillAllEnemy', '', '', '', '', 0, 0, 0);

INSERT INTO chapterReward VALUES (1, 1, 1, 'Chapter 1', 301);
INSERT INTO chapterReward VALUES (2, 1, 2, 'Chapter 1 hard', 302);

INSERT INTO MissionConfig (id, nextid, preid, levelcondition, missionType, initState, missionComplete, missionMainType, missionDescribe, missionCompleteType, missionCompleteNum, rewardId, inactive, goopenui, "order") VALUES
 (1, 2, 0, 0, 2, 1, 1, 1, 'Own 2 guns', 1, 2, 101, -1, 'StorageUI', 1),
 (2, 0, 1, 0, 2, 0, 8, 1, 'Reach player level 5', 1, 5, 102, -1, 'UIStoryLevelUI', 2),
 (3, 0, 0, 0, 1, 1, 6, 2, 'Defeat 20 enemies today', 1, 20, 103, 20, 'UIStoryLevelUI', 3),
 (4, 0, 0, 0, 1, 1, 104, 2, 'Upgrade a gun today', 1, 1, 104, 20, 'StorageUI', 4);

INSERT INTO Inactive VALUES (1, 20, 201);
INSERT INTO Inactive VALUES (2, 40, 202);
INSERT INTO Inactive VALUES (3, 100, 203);

INSERT INTO Reward VALUES (9, 'Gold pack', 1, 2, 0, 10000, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (17, 'VIP gift', 2, 7, 0, 1, 1, 0, 300, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (18, 'Starter gift', 3, 1, 0, 100, 2, 0, 5000, 4, 1001, 5, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (26, 'Diamond pack', 1, 1, 0, 600, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (27, 'Core crate', 1, 4, 3001, 20, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (28, 'Parts crate', 1, 4, 2101, 30, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (35, 'Shotgun gift', 1, 3, 1201200, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (36, 'Hero gift', 1, 5, 2, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (101, 'Task: own 2 guns', 1, 2, 0, 1000, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (102, 'Task: level 5', 1, 1, 0, 50, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (103, 'Daily: defeat 20', 1, 2, 0, 500, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (104, 'Daily: upgrade', 1, 2, 0, 300, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (201, 'Activity 20', 1, 2, 0, 500, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (202, 'Activity 40', 1, 1, 0, 20, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (203, 'Activity 100', 1, 4, 1001, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (301, 'Chapter 1', 1, 1, 0, 50, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (302, 'Chapter 1 hard', 1, 1, 0, 100, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (401, 'Sign day 1', 1, 2, 0, 500, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (402, 'Sign day 2', 1, 1, 0, 10, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Reward VALUES (403, 'Sign day 3', 1, 4, 1001, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);

INSERT INTO Goods VALUES (9, 1, 'Gold pack', '10000 gold', -1, 8, 6, 6, 6, 'P009', 9);
INSERT INTO Goods VALUES (17, 2, 'VIP gift', 'Monthly VIP and 300 diamonds', 1, 8, 30, 30, 30, 'P017', 17);
INSERT INTO Goods VALUES (18, 2, 'Starter gift', 'Diamonds, gold and medkits', 1, 8, 6, 6, 6, 'P018', 18);
INSERT INTO Goods VALUES (26, 1, 'Diamond pack', '600 diamonds', -1, 8, 6, 6, 6, 'P026', 26);
INSERT INTO Goods VALUES (27, 2, 'Core crate', '20 upgrade cores', -1, 8, 12, 12, 12, 'P027', 27);
INSERT INTO Goods VALUES (28, 2, 'Parts crate', '30 rifle parts', -1, 8, 12, 12, 12, 'P028', 28);
INSERT INTO Goods VALUES (35, 2, 'Shotgun gift', 'The shotgun S1', 1, 8, 18, 18, 18, 'P035', 35);
INSERT INTO Goods VALUES (36, 2, 'Hero gift', 'The hero Scout', 1, 8, 18, 18, 18, 'P036', 36);
INSERT INTO Goods VALUES (40, 3, 'Medkit', 'One medkit', -1, 2, 100, 0, 0, 'P040', 701);

INSERT INTO Shop VALUES (1, 1, 'Medkit', 1, '', 100, 'UI/Texture/Frame/frame_1', 'UI/Texture/Item/item_1001', 'Restores health in battle.', 1001, 40, -1, '', 0);
INSERT INTO Shop VALUES (2, 1, 'Starter gift', 2, '', 6, 'UI/Texture/Frame/frame_2', 'UI/Texture/Item/item_1001', 'Diamonds, gold and medkits', 1001, 18, 1, 'Sold out', 0);
INSERT INTO Shop VALUES (3, 2, 'Rifle R1', 1, '500', 0, 'UI/Texture/Frame/frame_1', 'UI/Texture/Weapon/pic_1101', 'A plain assault rifle.', 1101, 0, -1, '', 500);
INSERT INTO Shop VALUES (4, 2, 'Shotgun S1', 1, '800', 18, 'UI/Texture/Frame/frame_2', 'UI/Texture/Weapon/pic_1201', 'Short range, wide spread.', 1201, 35, -1, '', 800);

INSERT INTO SignIn VALUES (1, 1, 401, 'UI/Texture/Item/gold', 'Day 1');
INSERT INTO SignIn VALUES (2, 2, 402, 'UI/Texture/Item/diamond', 'Day 2');
INSERT INTO SignIn VALUES (3, 3, 403, 'UI/Texture/Item/item_1001', 'Day 3');
INSERT INTO SignIn VALUES (4, 4, 401, 'UI/Texture/Item/gold', 'Day 4');
INSERT INTO SignIn VALUES (5, 5, 402, 'UI/Texture/Item/diamond', 'Day 5');
INSERT INTO SignIn VALUES (6, 6, 403, 'UI/Texture/Item/item_1001', 'Day 6');
INSERT INTO SignIn VALUES (7, 7, 402, 'UI/Texture/Item/diamond', 'Day 7');

INSERT INTO CommonConfig VALUES (1, '1002', '1');

INSERT INTO GuideAttr (id, guideStep, guideSubStep, startMode, activeCondition, condition, actionType, angle, actionParam, blackType, blueBgType, maskType, triggerFinish, save, preActionType, preActionParam, postActionType, postActionParam, guideContentType, guideContentPosition, guideContent, guideContentSize, arrowType, fingerPosition, guideReminderType, guideReminderSize, guideReminderContent, isNextIndex) VALUES
 (1, 1, 1, 'UI', '', 'MSG_LOAD_MAIN_FINISH', 'click', 0, 'MainMenu/Container/btn_story', 1, 0, 1, '', 0, '', '', '', '', 3, '0,200,0', 'Tap here to start the story.', '400,120', 1, '0,0,0', 0, '', '', 1),
 (2, 1, 2, 'UI', '', 'MSG_LOAD_LEVEL_FINISH', 'click', 0, 'Level/LevelInfo/btnBattle', 1, 0, 1, '', 1, '', '', '', '', 3, '0,200,0', 'Tap to fight.', '400,120', 1, '0,0,0', 0, '', '', 0);

-- PVP: the arena grades by score.
INSERT INTO PVPGrad (id, pointDown, pointUp, gradName, gradIcon, rewardId) VALUES
 (1, 0, 99, 'Bronze', 'UI/Texture/grad_1', 0),
 (2, 100, 499, 'Silver', 'UI/Texture/grad_2', 0),
 (3, 500, -1, 'Gold', 'UI/Texture/grad_3', 0);

-- PVP: the arena reward of each grade (the award screen's bounds: 300, 700, 1200, 1950, 2200).
INSERT INTO PVPGradReward (id, pointDown, pointUp, gradName, gradIcon, reward) VALUES
 (1, 0, 300, 'Bronze', 'UI/Texture/grad_1', 101),
 (2, 301, 700, 'Silver', 'UI/Texture/grad_2', 102),
 (3, 701, 1200, 'Gold', 'UI/Texture/grad_3', 101),
 (4, 1201, 1950, 'Platinum', 'UI/Texture/grad_3', 102),
 (5, 1951, 2200, 'Diamond', 'UI/Texture/grad_3', 9),
 (6, 2201, -1, 'Master', 'UI/Texture/grad_3', 26);
-- challenge and endless: the level the challenge screen's mode button starts, played as a normal level
-- (the play modes have none for the challenge type) in chapter 0, off the story map, on chapter 1's scene
INSERT INTO LevelAttr (id, levelType, chapter, difficultyId, sceneName, levelDataName, name, sceneIcon, lifeTimeInS, reviveMaxCount, levelDescription, loadingPic, bgMscName, rewardGold, rewardExp, randomReward, unlock1, unlock2, mission1, mission1Parm, mission1explain, mission2, mission2Parm, mission2explain, mission3, mission3Parm, mission3explain, victoryCondition, victoryParm1, victoryParm2, levelTrigger, triggerID, nextLevel, showWaveTips, guideIndex) VALUES
 (150102, 1, 0, 1, 'Level_1', 'level_150102', 'Challenge 1', 'UI/Texture/Level/icon_150102', 180, 0, 'Beat the clock.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 300, 80, 1101, -1, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 0, 0, 0);
-- challenge and endless: the task a new player's naming counts for (TaskMgr counts SetName, 10)
INSERT INTO MissionConfig (id, nextid, preid, levelcondition, missionType, initState, missionComplete, missionMainType, missionDescribe, missionCompleteType, missionCompleteNum, rewardId, inactive, goopenui, "order") VALUES
 (10, 0, 0, 0, 2, 1, 10, 1, 'Choose your name', 1, 1, 110, -1, 'UIChangeName', 5);
INSERT INTO Reward VALUES (110, 'Task: choose a name', 1, 2, 0, 500, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
-- Story mode: the level select, chapter 1's levels (their victory condition, star missions and drop;
-- the enemies, their model, weapon and AI), the relives sold when the hero falls, and the tasks a
-- level's kills and clearance count toward.
INSERT INTO Goods VALUES (31, 1, 'First relive', 'Stand up again where you fell', -1, 8, 1, 1, 1, 'P031', 0);
INSERT INTO Goods VALUES (32, 1, 'Relive', 'Stand up again where you fell', -1, 8, 2, 2, 2, 'P032', 0);
INSERT INTO DropConfig VALUES (1101, 'Outpost drop', 4, 2101, 5, 100, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO ModelRes VALUES (201, 'Enemy_1', 'Prefabs/Actor/Enemy/Enemy_1');
INSERT INTO EnemyAttr VALUES (200001, 201, 1, 'Rifleman', 0, 1, 100, 10, 3.0, 1.5, '1101001', 1, 0, 0, 0, 0, 10, 0, 10, 50, 'UI/Texture/Enemy/enemy_1', 0);
INSERT INTO EnemyAi VALUES (1, 0, 20, 30, '1,2', '1,2', 2.0, '', '', 90);
INSERT INTO WeaponDataEnemy VALUES (1101001, 1101, 1, 0, 30, 0, 0, 2, 10, 2.0, 0.5, 0.3, 0, 0, 0, 1, 2.0, 1.0, 3.0, 0.3, 0.5, 0.2, 1.0, 40, 1.0, 0.1, 0.1, 1.0, 1.0, 1, 0, 0, 0, 0);
INSERT INTO MissionConfig (id, nextid, preid, levelcondition, missionType, initState, missionComplete, missionMainType, missionDescribe, missionCompleteType, missionCompleteNum, rewardId, inactive, goopenui, "order") VALUES
 (21, 0, 0, 0, 2, 1, 4, 1, 'Clear 3 levels', 1, 3, 101, -1, 'UIStoryLevelUI', 21),
 (22, 0, 0, 0, 2, 1, 101, 1, 'Clear a boss level', 1, 1, 101, -1, 'UIStoryLevelUI', 22),
 (23, 0, 0, 0, 2, 1, 102, 1, 'Kill 10 enemies with head shots', 1, 10, 101, -1, 'UIStoryLevelUI', 23),
 (24, 0, 0, 0, 2, 1, 103, 1, 'Kill 50 enemies', 1, 50, 101, -1, 'UIStoryLevelUI', 24),
 (25, 0, 0, 0, 1, 1, 5, 2, 'Kill 5 enemies with head shots today', 1, 5, 103, 20, 'UIStoryLevelUI', 25);
-- Shop, weapon and equipment screens: goods bought with gold, with diamonds, and one paid gift.
INSERT INTO Reward VALUES (701, 'Medkit', 1, 4, 1001, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Goods VALUES (701, 3, 'Medkit', 'Buy a medkit for 100 gold?', -1, 2, 100, 0, 0, 'P701', 701);
INSERT INTO Goods VALUES (702, 3, 'Core crate', 'Buy 20 upgrade cores for 20 diamonds?', -1, 1, 20, 0, 0, 'P702', 27);
INSERT INTO Shop VALUES (701, 3, 'Medkit', 1, '', -1, 'UI/Texture/Weapon/pic_1101', 'UI/Texture/Weapon/pic_1101', 'Restores health in battle.', 1001, 701, -1, '', 0);
INSERT INTO Shop VALUES (702, 3, 'Core crate', 1, '', -1, 'UI/Texture/Weapon/pic_1101', 'UI/Texture/Weapon/pic_1101', '20 upgrade cores.', 3001, 702, -1, '', 0);
INSERT INTO Shop VALUES (703, 6, 'Core crate', 1, '', -1, 'UI/Texture/Weapon/pic_1201', 'UI/Texture/Weapon/pic_1201', '20 upgrade cores.', 3001, 27, -1, '', 0);
INSERT INTO MissionConfig (id, nextid, preid, levelcondition, missionType, initState, missionComplete, missionMainType, missionDescribe, missionCompleteType, missionCompleteNum, rewardId, inactive, goopenui, "order") VALUES (701, 0, 0, 0, 2, 1, 2, 1, 'Upgrade guns 5 times', 1, 5, 104, -1, 'StorageUI', 5);
INSERT INTO WeaponInitial (id, weaponId, weaponOrder, weaponQuality, weaponName, weaponQualityCostNum, firePower, penetrate, crit, fireRate, magazineSize, reloadSpeed, accuracy, recoil, critDamage, headshotDamage, weaponPenetrate, bulletNum, accuracyAngle, stabilityAngle, maxUpValue, upValue, downValue, shakeValue, backSpeed, aimFov, aimAngle, diffuseRatio, skewRatio, increaseSpped, decreaseSpeed, ballisticId, buffId, buffChance, accuracyShoot, speed, impactRange) VALUES (1101101, 1101, 1, 1, 'Rifle R1+', 511, 36, 0.1, 0.05, 10, 30, 2.0, 0.8, 0.3, 1.5, 20, 0, 1, 2.0, 1.0, 3.0, 0.3, 0.5, 0.2, 1.0, 40, 1.0, 0.1, 0.1, 1.0, 1.0, 0, 0, 0, 1, 0, 0);
INSERT INTO WeaponPromote VALUES (1101101, 1101, 1, 1, 'Rifle R1+', 2, 0.005, 0.002, 0.1, 0.2, -0.02, 0.005, -0.005);
INSERT INTO Goods VALUES (703, 2, 'Shotgun S1', 'Buy the shotgun S1 for 100 diamonds?', 1, 1, 100, 0, 0, 'P703', 35);
INSERT INTO Shop VALUES (704, 2, 'Shotgun S1', 2, '800', -1, 'UI/Texture/Weapon/pic_1201', 'UI/Texture/Weapon/pic_1201', 'Short range, wide spread.', 1201, 703, -1, '', 800);
INSERT INTO Goods VALUES (15, 1, 'One-key upgrade', 'Upgrade this gun to the top level?', -1, 8, 12, 12, 12, 'P015', 0);
INSERT INTO Goods VALUES (16, 1, 'One-key promote', 'Promote this gun to the top grade?', -1, 8, 12, 12, 12, 'P016', 0);
INSERT INTO Items VALUES (1101, 2, 'Rifle R1', 'Where the rifle''s parts drop.', '110101,120101,120102', 'UI/Texture/Weapon/pic_1101', '0', 0);
INSERT INTO Items VALUES (1201, 2, 'Shotgun S1', 'Where the shotgun''s parts drop.', '110102,110103', 'UI/Texture/Weapon/pic_1201', '0', 0);

-- PVP: the team match's robots for every score (weapon and model ids with their weights).
INSERT INTO PVPMate (id, num, pointDowm, pointUp, pointDownAi, pointUpAi, hpDown, hpUp, damageDowm, damageUp, lvDowm, lvUp, aiId, gun, rolePolice, roleBandit) VALUES
 (1, 9, 0, 999999, 0, 300, 800, 1200, 20, 40, 1, 10, '1', '1101001:100', '200001:100', '200001:100');
-- endless run: the waves of level 140101 (wave 1: one raider at each spare point; wave 2: two,
-- the second one second later), the raider (a rifleman worth 100 points whose kill drops 20 gold)
-- and the tasks counting entries into the run and its cleared waves
INSERT INTO EnemyAttr VALUES (200140, 201, 1, 'Raider', 0, 1, 100, 10, 3.0, 1.5, '1101001', 1, 0, 0, 0, 1401, 100, 0, 10, 50, 'UI/Texture/Enemy/enemy_1', 0);
INSERT INTO DropConfig VALUES (1401, 'Endless raider drop', 2, 0, 20, 100, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
-- (DropConfig 1402: the reward for a run ended by the hero's death or the wave timer, once LevelAttr
-- 140101's randomReward names it; with 0 there, those ends stop in LevelStorageComp.OnBattleVictory)
INSERT INTO DropConfig VALUES (1402, 'Endless run reward', 2, 0, 50, 100, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO LevelEndless (id, levelId, wave, round, enemyNumber, spawnDelay, enemy, birthPoint) VALUES
 (1401011, 140101, 1, 1, 0, 0, '200140', 0),
 (1401012, 140101, 1, 1, 0, 0, '200140', 1),
 (1401013, 140101, 2, 1, 0, 0, '200140', 0),
 (1401014, 140101, 2, 1, 0, 1, '200140', 1);
INSERT INTO MissionConfig (id, nextid, preid, levelcondition, missionType, initState, missionComplete, missionMainType, missionDescribe, missionCompleteType, missionCompleteNum, rewardId, inactive, goopenui, "order") VALUES
 (107, 0, 0, 0, 2, 1, 107, 1, 'Join an endless run', 1, 1, 101, -1, 'EndlessUI', 107),
 (108, 0, 0, 0, 2, 1, 7, 1, 'Reach wave 5 of an endless run', 1, 5, 101, -1, 'EndlessUI', 108);
-- Arena battle: the daily task a finished arena match counts for (TaskMgr counts PVP finishes, 105).
INSERT INTO MissionConfig (id, nextid, preid, levelcondition, missionType, initState, missionComplete, missionMainType, missionDescribe, missionCompleteType, missionCompleteNum, rewardId, inactive, goopenui, "order") VALUES
 (1601, 0, 0, 0, 1, 1, 105, 2, 'Fight in the arena today', 1, 1, 103, 20, 'PVPMatchingUI', 26);
-- Arena battle: the lobby's second map (the death corridor), played in the arena's scene.
INSERT INTO LevelAttr (id, levelType, chapter, difficultyId, sceneName, levelDataName, name, sceneIcon, lifeTimeInS, reviveMaxCount, levelDescription, loadingPic, bgMscName, rewardGold, rewardExp, randomReward, unlock1, unlock2, mission1, mission1Parm, mission1explain, mission2, mission2Parm, mission2explain, mission3, mission3Parm, mission3explain, victoryCondition, victoryParm1, victoryParm2, levelTrigger, triggerID, nextLevel, showWaveTips, guideIndex) VALUES
 (160102, 3, 1, 1, 'Level_3', 'level_160102', 'Death corridor', 'UI/Texture/Level/icon_160102', 180, 0, 'Face another player.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 0, 0, 0, 110103, -1, 0, '', '', 0, '', '', 0, '', '', 'KillAllEnemy', '', '', '', '', 0, 0, 0);
-- Arena shop: the honour shop's packages as the server sells them (ids of its packages).
INSERT INTO HonorShop (id, name, objectFrame, pic, goodsType) VALUES
 (1, 'Gold', '', 'UI/Texture/jinbi', 1),
 (2, 'Medkit', '', 'UI/Texture/Item/item_1001', 1),
 (3, 'Diamonds', '', 'UI/Texture/zuanshi', 1);
-- Arena score match: the task a grade-up counts for (TaskMgr sets the new PVPGrad id, 9).
INSERT INTO MissionConfig (id, nextid, preid, levelcondition, missionType, initState, missionComplete, missionMainType, missionDescribe, missionCompleteType, missionCompleteNum, rewardId, inactive, goopenui, "order") VALUES
 (1602, 0, 0, 0, 2, 1, 9, 1, 'Reach the Silver grade in the arena', 1, 2, 101, -1, 'PVPMatchingUI', 27);
-- Story map: the rest of chapter 1 (normal levels 110104-110105 after 110103, then hard levels
-- 110201-110205, the first unlocked by passing 110105), on chapter 1's scene with its riflemen.
-- Five levels of three stars each make the 15 stars a chapter reward asks (chapterReward 1 and 2).
INSERT INTO LevelAttr (id, levelType, chapter, difficultyId, sceneName, levelDataName, name, sceneIcon, lifeTimeInS, reviveMaxCount, levelDescription, loadingPic, bgMscName, rewardGold, rewardExp, randomReward, unlock1, unlock2, mission1, mission1Parm, mission1explain, mission2, mission2Parm, mission2explain, mission3, mission3Parm, mission3explain, victoryCondition, victoryParm1, victoryParm2, levelTrigger, triggerID, nextLevel, showWaveTips, guideIndex) VALUES
 (110104, 1, 1, 1, 'Level_1', 'level_110104', 'Warehouse', 'UI/Texture/Level/icon_110104', 300, 1, 'Search the warehouse.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 280, 80, 1101, 110103, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 110105, 0, 0),
 (110105, 1, 1, 1, 'Level_1', 'level_110105', 'Command post', 'UI/Texture/Level/icon_110105', 300, 1, 'Storm the command post.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 300, 90, 1101, 110104, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 0, 0, 0),
 (110201, 1, 1, 2, 'Level_1', 'level_110201', 'Outpost (hard)', 'UI/Texture/Level/icon_110201', 300, 1, 'Clear the outpost again, against more riflemen.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 400, 100, 1101, 110105, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 110202, 0, 0),
 (110202, 1, 1, 2, 'Level_1', 'level_110202', 'Bridge (hard)', 'UI/Texture/Level/icon_110202', 300, 1, 'Hold the bridge against a stronger push.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 440, 110, 1101, 110201, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 110203, 0, 0),
 (110203, 1, 1, 2, 'Level_1', 'level_110203', 'Depot (hard)', 'UI/Texture/Level/icon_110203', 300, 1, 'Take the depot from its reinforced guard.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 480, 120, 1101, 110202, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'TriggerFinish', '1102031', '', 'Reach the depot door', '1102031', 110204, 0, 0),
 (110204, 1, 1, 2, 'Level_1', 'level_110204', 'Warehouse (hard)', 'UI/Texture/Level/icon_110204', 300, 1, 'Search the warehouse under fire.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 520, 130, 1101, 110203, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 110205, 0, 0),
 (110205, 1, 1, 2, 'Level_1', 'level_110205', 'Command post (hard)', 'UI/Texture/Level/icon_110205', 300, 1, 'Storm the command post for good.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 560, 140, 1101, 110204, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 0, 0, 0);
-- Level features: the gun offer (PushGunConfig, its id the step: 1 the switch in 110103, 2 the
-- hero hurt in a later level, 3 the switch in 110202; gunid as the shop writes gun ids), the scene
-- switches (SwitchAttr, their id the level file's RoleID; 110203 is won at its depot door), the
-- target tips of 110102 (started by the switch at its birth point, ticked off when all are down)
-- and the boss of 110205 (model 202) with skill 2001 (its graph ConfigSkill/BossShell).
INSERT INTO PushGunConfig (id, step, gunid, describe, level, batch) VALUES
 (1, 1, 1201200, 'A shotgun for the depot: tap to take it for this fight.', 110103, 1),
 (2, 2, 1201201, 'Hurt? Take the better shotgun for this fight.', 0, 1),
 (3, 3, 1201200, 'The bridge needs a shotgun: tap to take it for this fight.', 110202, 1);
INSERT INTO SwitchAttr (id, model, active, notifyId, notifyManner, param1, param2) VALUES
 (1101021, 'SwitchTarget', 1, 0, '', '', ''),
 (1101031, 'SwitchPushGun', 1, 0, '', '', ''),
 (1102021, 'SwitchPushGun', 1, 0, '', '', ''),
 (1102031, 'SwitchTarget', 1, 0, '', '', '');
INSERT INTO LevelTarget (id, levelID, triggerType, triggerParam1, triggerParam2, behaviorType, behaviorParam1, behaviorParam2) VALUES
 (1, 110102, 'TriggerFinish', '1101021', '', 'ShowFrameTip', 'Clear the riflemen off the bridge.', '0'),
 (2, 110102, 'TriggerFinish', '1101021', '', 'DelayHideFrameTip', '5', ''),
 (3, 110102, 'KillAllEnemy', '', '', 'ShowTargetFinish', 'The bridge is clear', ''),
 (4, 110102, 'KillAllEnemy', '', '', 'DelayHideTargetFinish', '3', '');
INSERT INTO ModelRes VALUES (202, 'Enemy_Boss', 'Prefabs/Actor/Enemy/Enemy_Boss');
INSERT INTO EnemyAttr VALUES (200205, 202, 1, 'Commander', 1, 5, 20000, 20, 3.0, 1.5, '1101001', 1, 0, 0, 0, 0, 50, 0, 10, 50, 'UI/Texture/Enemy/enemy_1', 1);
INSERT INTO SkillSeq (id, skills, seq, delay, des) VALUES (1, '2001', '2001', '0', 'The commander''s shell, whenever it is cooled');
INSERT INTO SkillItem (id, graphData, des, impactType, impactValue, raiseCondition, weight, cd) VALUES
 (2001, 'BossShell', 'A shell on the target''s spot after a warning circle', 0, -150, '', 10, 6);
-- Storage, shop and roles: the gold cost of each weapon level 5-39 (id = level), the stats of
-- every grade up to WeaponMaxQualityGrade (5) of each gun, the gold and diamond packs on the
-- shop's tabs 4 and 5, the hero Scout for gold on the role tab (his sex's sub-tab 2), and the
-- shotgun parts that levels 110102 and 110103 drop (LevelAttr randomReward 1201).
INSERT INTO WeaponLvupCost VALUES
 (5, 5, 400), (6, 6, 500), (7, 7, 600), (8, 8, 700), (9, 9, 800), (10, 10, 900), (11, 11, 1000),
 (12, 12, 1100), (13, 13, 1200), (14, 14, 1300), (15, 15, 1400), (16, 16, 1500), (17, 17, 1600), (18, 18, 1700),
 (19, 19, 1800), (20, 20, 1900), (21, 21, 2000), (22, 22, 2100), (23, 23, 2200), (24, 24, 2300), (25, 25, 2400),
 (26, 26, 2500), (27, 27, 2600), (28, 28, 2700), (29, 29, 2800), (30, 30, 2900), (31, 31, 3000), (32, 32, 3100),
 (33, 33, 3200), (34, 34, 3300), (35, 35, 3400), (36, 36, 3500), (37, 37, 3600), (38, 38, 3700), (39, 39, 3800);
INSERT INTO WeaponInitial (id, weaponId, weaponOrder, weaponQuality, weaponName, weaponQualityCostNum, firePower, penetrate, crit, fireRate, magazineSize, reloadSpeed, accuracy, recoil, critDamage, headshotDamage, weaponPenetrate, bulletNum, accuracyAngle, stabilityAngle, maxUpValue, upValue, downValue, shakeValue, backSpeed, aimFov, aimAngle, diffuseRatio, skewRatio, increaseSpped, decreaseSpeed, ballisticId, buffId, buffChance, accuracyShoot, speed, impactRange) VALUES
 (1101102, 1101, 1, 2, 'Rifle R1+2', 512, 42, 0.1, 0.05, 10, 30, 2.0, 0.8, 0.3, 1.5, 20, 0, 1, 2.0, 1.0, 3.0, 0.3, 0.5, 0.2, 1.0, 40, 1.0, 0.1, 0.1, 1.0, 1.0, 0, 0, 0, 1, 0, 0),
 (1101103, 1101, 1, 3, 'Rifle R1+3', 512, 48, 0.1, 0.05, 10, 30, 2.0, 0.8, 0.3, 1.5, 20, 0, 1, 2.0, 1.0, 3.0, 0.3, 0.5, 0.2, 1.0, 40, 1.0, 0.1, 0.1, 1.0, 1.0, 0, 0, 0, 1, 0, 0),
 (1101104, 1101, 1, 4, 'Rifle R1+4', 512, 54, 0.1, 0.05, 10, 30, 2.0, 0.8, 0.3, 1.5, 20, 0, 1, 2.0, 1.0, 3.0, 0.3, 0.5, 0.2, 1.0, 40, 1.0, 0.1, 0.1, 1.0, 1.0, 0, 0, 0, 1, 0, 0),
 (1101105, 1101, 1, 5, 'Rifle R1+5', 512, 60, 0.1, 0.05, 10, 30, 2.0, 0.8, 0.3, 1.5, 20, 0, 1, 2.0, 1.0, 3.0, 0.3, 0.5, 0.2, 1.0, 40, 1.0, 0.1, 0.1, 1.0, 1.0, 0, 0, 0, 1, 0, 0),
 (1201201, 1201, 2, 1, 'Shotgun S1+1', 512, 108, 0.1, 0.05, 2, 8, 3.0, 0.5, 0.6, 1.5, 30, 0, 8, 6.0, 2.0, 5.0, 0.6, 0.5, 0.4, 1.0, 45, 2.0, 0.3, 0.1, 1.0, 1.0, 0, 0, 0, 8, 0, 0),
 (1201202, 1201, 2, 2, 'Shotgun S1+2', 512, 126, 0.1, 0.05, 2, 8, 3.0, 0.5, 0.6, 1.5, 30, 0, 8, 6.0, 2.0, 5.0, 0.6, 0.5, 0.4, 1.0, 45, 2.0, 0.3, 0.1, 1.0, 1.0, 0, 0, 0, 8, 0, 0),
 (1201203, 1201, 2, 3, 'Shotgun S1+3', 512, 144, 0.1, 0.05, 2, 8, 3.0, 0.5, 0.6, 1.5, 30, 0, 8, 6.0, 2.0, 5.0, 0.6, 0.5, 0.4, 1.0, 45, 2.0, 0.3, 0.1, 1.0, 1.0, 0, 0, 0, 8, 0, 0),
 (1201204, 1201, 2, 4, 'Shotgun S1+4', 512, 162, 0.1, 0.05, 2, 8, 3.0, 0.5, 0.6, 1.5, 30, 0, 8, 6.0, 2.0, 5.0, 0.6, 0.5, 0.4, 1.0, 45, 2.0, 0.3, 0.1, 1.0, 1.0, 0, 0, 0, 8, 0, 0),
 (1201205, 1201, 2, 5, 'Shotgun S1+5', 512, 180, 0.1, 0.05, 2, 8, 3.0, 0.5, 0.6, 1.5, 30, 0, 8, 6.0, 2.0, 5.0, 0.6, 0.5, 0.4, 1.0, 45, 2.0, 0.3, 0.1, 1.0, 1.0, 0, 0, 0, 8, 0, 0);
INSERT INTO WeaponPromote VALUES
 (1101102, 1101, 1, 2, 'Rifle R1+2', 2, 0.005, 0.002, 0.1, 0.2, -0.02, 0.005, -0.005),
 (1101103, 1101, 1, 3, 'Rifle R1+3', 2, 0.005, 0.002, 0.1, 0.2, -0.02, 0.005, -0.005),
 (1101104, 1101, 1, 4, 'Rifle R1+4', 2, 0.005, 0.002, 0.1, 0.2, -0.02, 0.005, -0.005),
 (1101105, 1101, 1, 5, 'Rifle R1+5', 2, 0.005, 0.002, 0.1, 0.2, -0.02, 0.005, -0.005),
 (1201201, 1201, 2, 1, 'Shotgun S1+1', 5, 0.005, 0.002, 0.02, 0, -0.03, 0.005, -0.005),
 (1201202, 1201, 2, 2, 'Shotgun S1+2', 5, 0.005, 0.002, 0.02, 0, -0.03, 0.005, -0.005),
 (1201203, 1201, 2, 3, 'Shotgun S1+3', 5, 0.005, 0.002, 0.02, 0, -0.03, 0.005, -0.005),
 (1201204, 1201, 2, 4, 'Shotgun S1+4', 5, 0.005, 0.002, 0.02, 0, -0.03, 0.005, -0.005),
 (1201205, 1201, 2, 5, 'Shotgun S1+5', 5, 0.005, 0.002, 0.02, 0, -0.03, 0.005, -0.005);
INSERT INTO Shop VALUES (141, 4, 'Gold pack', 1, '', -1, 'UI/Texture/Frame/frame_1', 'UI/Texture/Item/gold', '10000 gold', 0, 9, -1, '', 0);
INSERT INTO Shop VALUES (142, 5, 'Diamond pack', 1, '', -1, 'UI/Texture/Frame/frame_1', 'UI/Texture/Item/diamond', '600 diamonds', 0, 26, -1, '', 0);
INSERT INTO Goods VALUES (143, 3, 'Scout', 'Hire the hero Scout for 5500 gold?', 1, 2, 5500, 0, 0, 'P143', 36);
INSERT INTO Shop VALUES (143, 1, 'Scout', 2, '1150', -1, 'UI/Texture/Frame/frame_2', 'UI/Texture/Hero/hero_2', 'Fast and light.', 2, 143, -1, '', 1150);
INSERT INTO DropConfig VALUES (1201, 'Shotgun parts drop', 4, 2201, 10, 100, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
-- Battle controls: the grenade (item 1002) the hero throws with weapon 9901, the thrower the enemies
-- use too (a WeaponDataEnemy row: firePower is the burst's damage, impactRange its reach), sold for
-- gold beside the medkit; the daily task counting the items used in battle (TaskMgr counts 108).
INSERT INTO WeaponConfig (id, weaponType, projectileType, weaponOrder, weaponQuality, weaponPieces, typeName, weaponName, weaponShow, weaponIcon, weaponPic, goodsId, weaponIntroduce, weaponModel, trajectoryRffect, cameraX, cameraY, cameraZ, uiCameraX, uiCameraY, skillId, cameraInfo, radius, maxAngleParam, precision, timesSpreadAgle, retractTime, ridiusParam, fireActionType, sightType, maxUp, maxLr, timeUpAngel, timeLrAngel, combat) VALUES
 (9901, 9, 2, 0, 0, 0, 'Grenade', 'Grenade', 0, 'UI/Texture/Item/item_1002', 'UI/Texture/Item/item_1002', 0, 'Thrown; bursts where it lands.', 'Prefabs/Gun/Gun_9901', '', 0, 0, 0, 0, 0, 0, '', 0, 0, 100, 0, 0, 0, 'Single', '', 0, 0, 0, 0, 0);
INSERT INTO WeaponDataEnemy VALUES (9901001, 9901, 1, 0, 120, 0, 0, 1, 1, 1.0, 1.0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 40, 0, 0, 0, 0, 0, 1, 20, 4, 0, 0);
INSERT INTO Reward VALUES (1702, 'Grenade', 1, 4, 1002, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Goods VALUES (1702, 3, 'Grenade', 'Buy a grenade for 200 gold?', -1, 2, 200, 0, 0, 'P1702', 1702);
INSERT INTO Shop VALUES (1702, 3, 'Grenade', 1, '', -1, 'UI/Texture/Frame/frame_1', 'UI/Texture/Item/item_1002', 'Thrown in battle; bursts where it lands.', 1002, 1702, -1, '', 0);
INSERT INTO MissionConfig (id, nextid, preid, levelcondition, missionType, initState, missionComplete, missionMainType, missionDescribe, missionCompleteType, missionCompleteNum, rewardId, inactive, goopenui, "order") VALUES
 (1081, 0, 0, 0, 1, 1, 108, 2, 'Use an item in battle today', 1, 1, 103, 20, 'UIStoryLevelUI', 27);
-- tutorial: level 110101's guide (step 2: walk into zone 1 of guide_110101, then shoot an enemy;
-- saved once the shooting starts) and the one-off hints (100 the medkit, 101 the vehicle)
INSERT INTO GuideAttr (id, guideStep, guideSubStep, startMode, activeCondition, condition, actionType, angle, actionParam, blackType, blueBgType, maskType, triggerFinish, save, preActionType, preActionParam, postActionType, postActionParam, guideContentType, guideContentPosition, guideContent, guideContentSize, arrowType, fingerPosition, guideReminderType, guideReminderSize, guideReminderContent, isNextIndex) VALUES
 (3, 2, 1, 'Game', '', 'MSG_LOAD_BATTLE_FINISH', 'move', 0, '', 0, 0, 0, 'boxcollider_1', 0, '', '', '', '', 3, '0,200,0', 'Drag the left stick to walk to the marker.', '400,120', 0, '', 0, '', '', 0),
 (4, 2, 2, 'Game', '', 'Immediately', 'kill', 0, '', 0, 0, 0, '', 1, '', '', '', '', 3, '0,200,0', 'Hold the fire button to shoot the enemy.', '400,120', 0, '', 0, '', '', 0),
 (5, 100, 1, 'Game', '', 'Immediately', '', 0, '', 0, 0, 0, '', 0, '', '', '', '', 0, '', '', '', 0, '', 2, '400,120', 'You are hurt: tap the medkit to heal.', 0),
 (6, 101, 1, 'Game', '', 'Immediately', '', 0, '', 0, 0, 0, '', 0, '', '', '', '', 0, '', '', '', 0, '', 2, '400,120', 'Tap the vehicle button to get in.', 0);
-- Level features 2: chapter 2's convoy (levelType 4) and crossing (levelType 5, the prologue's cut
-- scenes), off chapter 1's count; both unlock with 110101 (the two types record no stars) and are
-- reached from the rifle's parts (Items 1101: the story map opens on the level), the crossing also
-- after the convoy (nextLevel). The supply truck (its AI: stops at patrol points 1 and 2, one
-- second at the first) and the tank the hero drives (its gun: the rifle's model at 200 damage a
-- shot, at body height), with their models, and the crossing's cut scenes: one when the hero
-- arrives (flock 0), two when he comes back on foot after the riflemen (flock 1), the last ending
-- the level.
INSERT INTO LevelAttr (id, levelType, chapter, difficultyId, sceneName, levelDataName, name, sceneIcon, lifeTimeInS, reviveMaxCount, levelDescription, loadingPic, bgMscName, rewardGold, rewardExp, randomReward, unlock1, unlock2, mission1, mission1Parm, mission1explain, mission2, mission2Parm, mission2explain, mission3, mission3Parm, mission3explain, victoryCondition, victoryParm1, victoryParm2, levelTrigger, triggerID, nextLevel, showWaveTips, guideIndex) VALUES
 (120101, 4, 2, 1, 'Level_1', 'level_120101', 'Convoy', 'UI/Texture/Level/icon_120101', 120, 1, 'Escort the supply truck to the depot.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 300, 80, 1101, 110101, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 120102, 0, 0),
 (120102, 5, 2, 1, 'Level_1', 'level_120102', 'Crossing', 'UI/Texture/Level/icon_120102', 300, 1, 'Cross the river in the tank.', 'UI/Texture/Loading/bg_1', 'Audio/Music/BG_battle', 300, 80, 1101, 110101, -1, 9, '1', 'Pass the level', 1, '0.5', 'Keep 50% health', 3, '1', 'One head shot', 'KillAllEnemy', '', '', '', '', 0, 0, 0);
INSERT INTO ModelRes VALUES (211, 'Truck_1', 'Prefabs/Actor/Vehicle/Truck_1');
INSERT INTO ModelRes VALUES (212, 'Tank_1', 'Prefabs/Actor/Vehicle/Tank_1');
INSERT INTO EnemyAttr VALUES (200120, 211, 1, 'Supply truck', 0, 1, 300, 10, 2.0, 2.0, '1101001', 2, 0, 0, 0, 0, 0, 0, 0, 0, 'UI/Texture/Enemy/enemy_1', 0);
INSERT INTO EnemyAttr VALUES (200121, 212, 1, 'Tank', 0, 1, 2000, 50, 3.0, 3.0, '1101002', 0, 0, 0, 0, 0, 0, 0, 0, 0, 'UI/Texture/Enemy/enemy_1', 0);
INSERT INTO EnemyAi VALUES (2, 0, 0, 0, '', '', 0, '1,2', '1,0', 0);
INSERT INTO WeaponDataEnemy VALUES (1101002, 1101, 2, 0, 200, 0, 0, 2, 20, 2.0, 1.0, 0.3, 0, 0, 0, 1, 2.0, 1.0, 3.0, 0.3, 0.5, 0.2, 1.0, 40, 1.0, 0.1, 0.1, 1.0, 1.0, 1, 0, 0, 0, 0);
INSERT INTO CutSceneAttr (id, levelId, name, groupId, flockId, time, isLevelOver, bgrMusic) VALUES
 (1201021, 120102, 'Prefabs/CutScene/CutScene_1', 1, 0, 10, 0, ''),
 (1201022, 120102, 'Prefabs/CutScene/CutScene_2', 1, 1, 3, 0, ''),
 (1201023, 120102, 'Prefabs/CutScene/CutScene_3', 1, 1, 2, 1, '');
