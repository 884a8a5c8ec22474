/*
 * Each test builds a temporary project whose Resources hold text prefabs for two guns, a bullet,
 * the player, a bare enemy and an armed AI enemy. It starts the headless world on that project
 * with auto-fire off and adds a camera and a ProjectileManager. Spawn instantiates the player and
 * an enemy, gives the player its GunData and sends Activate. Tests then press fire, reload and
 * change weapon through PlayerControlsMobile's static handlers and run frames until the bullets
 * land. The expected health follows from the enemy's defense of 10 and each gun's firePower and
 * headshotDamage. Dispose turns auto-fire back on, disposes any LevelSys, quits the world and
 * deletes the folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's rules through the game's own classes: the local player (AgentHuman with its
/// weapons and controls) shoots an enemy AgentHuman through the battle screen's entry points
/// (PlayerControlsMobile), and the shots fly as projectiles of the ProjectileManager.
/// </summary>
public class BattleTests : IDisposable
{
    /// <summary>
    /// The same clip list goes into all three agent prefabs.
    /// </summary>
    const string Clips = "clips=[\"RifleIdle\", \"RifleFire\", \"RifleReload:1\", \"RifleRunForward\", \"RifleWalkForward\", \"InjuryHead\", \"InjuryBody\"]";

    readonly string root;
    /// <summary>
    /// The CVar outlives the test. The constructor turns it off and Dispose turns it back on, so
    /// later tests see it on again.
    /// </summary>
    readonly CVar autoFire = CVar.GetSafeCvar("EnableAutoFire", true);
    AgentHuman player;
    AgentHuman enemy;

    public BattleTests()
    {
        root = TestGame.TempFolder("battle");
        string res = Path.Combine(root, "Assets", "Resources");
        Directory.CreateDirectory(res);
        // Both guns' Shoot points sit 1.6 m up and 0.5 m ahead of the holder. The player's eye and
        // the enemy's head are also at 1.6 m, so a shot flies level along +z into the head's box.
        File.WriteAllText(Path.Combine(res, "TestRifle.prefab"),
            "TestRifle\n  + AudioSource\n  + WeaponBase\n  Shoot\n    + Transform localPosition=(0,1.6,0.5)\n");
        File.WriteAllText(Path.Combine(res, "TestSMG.prefab"),
            "TestSMG\n  + AudioSource\n  + WeaponBase\n  Shoot\n    + Transform localPosition=(0,1.6,0.5)\n");
        File.WriteAllText(Path.Combine(res, "Bullet.prefab"), "Bullet\n  + Projectile\n");
        // TransformEye and TransformTarget point at the Eye child, which carries the collider and
        // the head HitZone.
        File.WriteAllText(Path.Combine(res, "Player.prefab"),
            "Player\n  + AudioSource\n  + Animation " + Clips + "\n  + AnimSet\n" +
            "  + AgentHuman AgentType=Player TransformEye=@Eye TransformTarget=@Eye\n  + ComponentWeaponsOwner\n  + ComponentPlayerLocal\n" +
            "  + ComponentAutoFireOwner\n  Eye\n    + Transform localPosition=(0,1.6,0)\n" +
            "    + BoxCollider size=(0.5,0.5,0.5)\n    + HitZone HitBodyPart=Head\n");
        File.WriteAllText(Path.Combine(res, "Enemy.prefab"),
            "Enemy\n  + AudioSource\n  + Animation " + Clips + "\n  + AnimSet\n" +
            "  + AgentHuman AgentType=Enemies Team=Bad TransformEye=@Head TransformTarget=@Head\n" +
            "  Head\n    + Transform localPosition=(0,1.6,0)\n    + BoxCollider size=(0.5,0.5,0.5)\n    + HitZone HitBodyPart=Head\n");
        // The same enemy with its AI: eyes, GOAP and a gun.
        File.WriteAllText(Path.Combine(res, "Gunner.prefab"),
            "Gunner\n  + AudioSource\n  + Animation " + Clips + "\n  + AnimSet\n" +
            "  + AgentHuman AgentType=Enemies Team=Bad TransformEye=@Head TransformTarget=@Head\n" +
            "  + ComponentWeapons\n  + ComponentSensors\n  + ComponentEnemy\n  + ComponentBody\n" +
            "  Head\n    + Transform localPosition=(0,1.6,0)\n    + BoxCollider size=(0.5,0.5,0.5)\n    + HitZone HitBodyPart=Head\n");
        // Persistent data goes to its own subfolder of the same temporary root, which Dispose
        // removes along with everything else.
        Directory.CreateDirectory(Path.Combine(root, "data"));
        Headless.Init(Path.Combine(root, "Assets"), Path.Combine(root, "data"));
        // With auto-fire off, only the explicit rocker events shoot, until
        // AutoFireShootsOnlyWhileAnEnemyIsUnderTheSight turns it on.
        autoFire.Boolean = false;

        GameObject cam = new GameObject("MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<GameCamera>();
        ProjectileManager pm = new GameObject("Projectiles").AddComponent<ProjectileManager>();
        // Gun sets projectileType to Bullet, so every shot of these guns uses this prefab.
        pm.prefabs[(int)ProjectileType.Bullet] = Resources.Load("Bullet") as GameObject;
    }

    public void Dispose()
    {
        autoFire.Boolean = true;
        if (LevelSys.Instance != null) LevelSys.Instance.Dispose();
        Headless.Quit();
        TestGame.Remove(root);
    }

    /// <summary>
    /// A gun as the config would give it: firePower, headshotDamage and the clip; one shot every
    /// 0.1 s, a 1 s reload.
    /// </summary>
    static GunData Gun(int id, string model, float firePower, int headshotDamage, int clip)
    {
        GunData gun = new GunData();
        gun.WeaponID = id;
        gun.WeaponConfig = new WeaponConfig { id = id, weaponModel = model, projectileType = (int)ProjectileType.Bullet };
        gun.curAttr.firePower = firePower;
        gun.curAttr.headshotDamage = headshotDamage;
        gun.curAttr.fireRate = 10f;
        gun.curAttr.magazineSize = clip;
        gun.curAttr.reloadSpeed = 1f;
        // Reset comes after the attributes are set, so the clip starts full from magazineSize, as
        // the 29 left after one shot from a clip of 30 shows.
        gun.curAttr.buffStepSize = int.MaxValue;
        gun.Reset();
        return gun;
    }

    /// <summary>
    /// The player at the origin facing +z with the given guns, the enemy 10 m ahead.
    /// </summary>
    void Spawn(params GunData[] guns)
    {
        Spawn("Enemy", guns);
    }

    void Spawn(string enemyPrefab, params GunData[] guns)
    {
        player = (UnityEngine.Object.Instantiate(Resources.Load("Player")) as GameObject).GetComponent<AgentHuman>();
        // The player is marked as owner before its weapons are added and before Activate.
        player.IsOwner = true;
        foreach (GunData gun in guns)
        {
            player.WeaponComponent.AddWeapon(gun);
        }
        player.GameObject.SendMessage("Activate");

        enemy = (UnityEngine.Object.Instantiate(Resources.Load(enemyPrefab)) as GameObject).GetComponent<AgentHuman>();
        // The enemy stands 10 m along +z, turned to face the player; with defense 10, a head shot
        // loses 10 × 0.1 = 1 point of firePower.
        enemy.Transform.position = new Vector3(0, 0, 10);
        enemy.Transform.rotation = Quaternion.Euler(0, 180, 0);
        enemy.BlackBoard.defense = 10f;
        enemy.GameObject.SendMessage("Activate");
        // These frames let the activation take effect before a test presses anything.
        Headless.RunFrames(2);
    }

    static Rocker.RockerData Fire(ERockerState state)
    {
        return new Rocker.RockerData { name = "Fire", state = state };
    }

    [Fact]
    public void AShotInTheHeadTakesWhatTheAgentComputes()
    {
        Spawn(Gun(1101, "TestRifle", 20f, 3, 30));

        // A Begin and an End one frame apart fire a single shot; the 30 frames after give the
        // bullet time to reach the head.
        PlayerControlsMobile.OnRockerEvent(Fire(ERockerState.Begin));
        Headless.Step();
        PlayerControlsMobile.OnRockerEvent(Fire(ERockerState.End));
        Headless.RunFrames(30);

        // Head: defense 10 × 0.1; (20 − 1) × no crit × headshotDamage 3 = 57.
        Assert.Equal(100f - 57f, enemy.BlackBoard.Health);
        Assert.Equal(29, player.WeaponComponent.GetCurrentWeapon().ClipAmmo);
    }

    [Fact]
    public void AnEmptyClipStopsTheShootingUntilAReload()
    {
        // Clip of 2 with firePower 11: each head shot takes 11 − 1 = 10, so holding fire for 60
        // frames empties the clip after 20 damage.
        Spawn(Gun(1101, "TestRifle", 11f, 1, 2));
        WeaponBase rifle = player.WeaponComponent.GetCurrentWeapon();

        PlayerControlsMobile.OnRockerEvent(Fire(ERockerState.Begin));
        Headless.RunFrames(60);
        PlayerControlsMobile.OnRockerEvent(Fire(ERockerState.End));
        Headless.RunFrames(10);
        Assert.Equal(100f - 2 * 10f, enemy.BlackBoard.Health);

        // The 70 frames that follow outlast the 1 s reload, after which the clip is full again at
        // 2.
        PlayerControlsMobile.OnReload(null);
        Headless.RunFrames(70);
        Assert.Equal(2, rifle.ClipAmmo);

        PlayerControlsMobile.OnRockerEvent(Fire(ERockerState.Begin));
        Headless.Step();
        PlayerControlsMobile.OnRockerEvent(Fire(ERockerState.End));
        Headless.RunFrames(30);
        // The third shot brings the total to 3 × 10.
        Assert.Equal(100f - 3 * 10f, enemy.BlackBoard.Health);
    }

    [Fact]
    public void TheWeaponChangeKeepsGunDataOnTheGunInHandAndWaitsForTheReload()
    {
        GunData rifle = Gun(1101, "TestRifle", 20f, 1, 30);
        GunData smg = Gun(1201, "TestSMG", 20f, 1, 30);
        Spawn(rifle, smg);
        Assert.Equal(1101, player.WeaponComponent.CurrentWeapon);
        Assert.Same(rifle, player.BlackBoard.GunData);

        // The change is asked for with the GunData itself; BlackBoard.GunData follows the gun in
        // hand.
        PlayerControlsMobile.OnChangeWeapon(smg);
        Headless.Step();
        Assert.Equal(1201, player.WeaponComponent.CurrentWeapon);
        Assert.Same(smg, player.BlackBoard.GunData);
        Assert.Same(smg, player.WeaponComponent.GetCurrentWeapon().WeaponData);

        // While the gun in hand reloads, the change is refused and GunData stays on it.
        PlayerControlsMobile.OnRockerEvent(Fire(ERockerState.Begin));
        Headless.Step();
        PlayerControlsMobile.OnRockerEvent(Fire(ERockerState.End));
        Headless.RunFrames(10);
        PlayerControlsMobile.OnReload(null);
        Headless.Step();
        PlayerControlsMobile.OnChangeWeapon(rifle);
        Headless.Step();
        Assert.Equal(1201, player.WeaponComponent.CurrentWeapon);
        Assert.Same(smg, player.BlackBoard.GunData);
    }

    [Fact]
    public void AutoFireShootsOnlyWhileAnEnemyIsUnderTheSight()
    {
        Spawn(Gun(1101, "TestRifle", 11f, 1, 30));
        // Auto-fire is still off, so 30 frames with the enemy in sight fire nothing.
        Headless.RunFrames(30);
        Assert.Equal(100f, enemy.BlackBoard.Health);

        autoFire.Boolean = true;
        Headless.RunFrames(30);
        // About one shot every 0.1 s, each taking (11 − 10 × 0.1) = 10.
        Assert.InRange(enemy.BlackBoard.Health, 40f, 60f);

        // The enemy moves 5 m to the side, off the player's line. Health is read only after 10
        // frames so that shots already in flight land first.
        enemy.Transform.position = new Vector3(5, 0, 10);
        Headless.RunFrames(10);
        float health = enemy.BlackBoard.Health;
        Headless.RunFrames(30);
        Assert.Equal(health, enemy.BlackBoard.Health);
        // The trigger desire being off shows auto-fire has released the trigger, not just missed.
        Assert.False(player.BlackBoard.Desires.WeaponTriggerOn);
    }

    [Fact]
    public void AnEnemyThatSeesThePlayerShootsAndReloadsItsEmptyClip()
    {
        // Only this test makes a LevelSys, which is why Dispose checks for one. SetCurOwner below
        // hands the player to it.
        new GameObject("GameZone").AddComponent<GameZone>();
        new LevelSys();
        Spawn("Gunner", Gun(1101, "TestRifle", 20f, 1, 30));
        LevelSys.Instance.SetCurOwner(player);
        // Activate is sent again now that the Gunner holds its gun. The player's defense is left
        // unset, so each of its head shots takes the full 11.
        enemy.WeaponComponent.AddWeapon(Gun(1102, "TestSMG", 11f, 1, 5));
        enemy.GameObject.SendMessage("Activate");
        // A 50 m sight, a 90° field of view and a 30 m weapon range all cover the player 10 m
        // straight ahead.
        enemy.BlackBoard.SightRange = 50f;
        enemy.BlackBoard.SightFov = 90f;
        enemy.BlackBoard.WeaponRange = 30f;

        Headless.RunFrames(120);
        // Five head shots of 11 empty the clip.
        Assert.Equal(100f - 5 * 11f, player.BlackBoard.Health);
        // After the reload, the 45 health left takes at most five more shots of 11, so health
        // reaches 0 and the player dies.
        Headless.RunFrames(300);
        Assert.Equal(0f, player.BlackBoard.Health);
        Assert.False(player.IsAlive);
    }
}
