/*
 * Checks the soldier's weapons and combat on a freshly built level. Level resets the Engine, the
 * log of sent calls and the prefs file, and writes the character slot's two weapon values. It then
 * activates a LevelManager and two soldiers and runs one frame. The user is actor 1 at the origin,
 * and the enemy stands dist ahead, turned to face back. Results are read from the GearManager's
 * current slot, from the soldiers' health and from Debug lines counted by how they start. Press
 * sets a button and runs one frame.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoldierTests
{
	// A soldier as the start's level scene builds it.
	static PlayerNode Soldier(string name, Vector3 at, float yaw, bool user, int viewID, int actor)
	{
		GameObject g = LevelScene.Soldier(name, at, yaw, user, viewID, actor);
		g.SetActive(true);
		return g.GetComponent<PlayerNode>();
	}

	// The user at the origin facing +z with catalog items (index + 1) in the slot's weapon slots, an enemy ahead.
	static PlayerNode Level(out PlayerNode enemy, float dist = 4f, float height = 0f, int gear1 = 0, int gear2 = 0, int slot = 0, int enemyActor = 2)
	{
		Engine.Reset();
		PhotonView.Sent.Clear();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "soldier-tests.prefs");
		// LobbyCharSlot picks which character slot's weapon values the soldier loads.
		PlayerPrefs.SetInt("LobbyCharSlot", slot);
		// A value of 0 gives the default weapon at catalog index 0, so gear1 16 means catalog
		// index 15, the M21.
		PlayerInventory.inst.GetWeaponSlot(slot, 0).idx = gear1;
		PlayerInventory.inst.GetWeaponSlot(slot, 1).idx = gear2;
		// a level that adds the PlayerManager and moves nobody
		GameObject level = new GameObject("LevelManager");
		// Kept inactive until its level type is set.
		level.SetActive(false);
		level.AddComponent<LevelManager>().m_idxLevel = LevelManager.LEVELTYPE.DARK_01;
		level.SetActive(true);
		PlayerNode user = Soldier("User", Vector3.zero, 0f, true, 1, 1);
		// A yaw of 180 turns the enemy toward the user. Height shifts it up or down, which changes
		// where a level shot lands on its body.
		enemy = Soldier("Enemy", new Vector3(0f, height, dist), 180f, false, 2, enemyActor);
		Engine.Frame();
		return user;
	}

	static GearManager Gear(PlayerNode p) => p.GetComponent<GearManager>();
	static GearManager.WeaponSlot Slot(PlayerNode p) => Gear(p).GetCurrentSlot();
	static int Count(string start) => Debug.Lines.Count(l => l.StartsWith(start));

	static void Press(string button) { Engine.Press(button); Engine.Frame(); }

	// --- weapons (GearManager) ---

	[Fact]
	public void LoadoutFromTheSlotsWithCatalogValuesAndSwapOnTheBones()
	{
		// recon (slot 1) with AR4 (index 0) and M21 (index 15)
		PlayerNode user = Level(out _, gear1: 1, gear2: 16, slot: 1);
		GearManager gear = Gear(user);
		GearManager.WeaponSlot rifle = Slot(user);
		// These AR4 values match the catalog's clip of 30 and reserve of 120.
		Assert.Equal((GearManager.GEARTYPE.RIFLE, 0, 30, 30, 120), (rifle.weaponType, rifle.modelId, rifle.clipAmmo, rifle.clipSize, rifle.reserveAmmo));
		Assert.Equal((24f, 75f, 75f, 30f, 0f), (rifle.recoil, rifle.baseSpread, rifle.currentSpread, rifle.damage, rifle.reloadDuration));
		Assert.Equal(0.1f, rifle.fireInterval, 4);
		Assert.Equal(gear.m_transBone[0], rifle.weaponObject.transform.parent);
		// Swapping makes the second slot current and moves its model onto bone 0, while the
		// rifle's model moves to bone 1.
		gear.SwapGear();
		GearManager.WeaponSlot sniper = Slot(user);
		Assert.Equal((GearManager.GEARTYPE.SNIPER, 15, 93f, 0.5f), (sniper.weaponType, sniper.modelId, sniper.baseSpread, sniper.reloadDuration));
		Assert.Equal(gear.m_transBone[0], sniper.weaponObject.transform.parent);
		Assert.Equal(gear.m_transBone[1], rifle.weaponObject.transform.parent);

		// empty slots give the default weapon 0
		user = Level(out _);
		Assert.Equal(0, Slot(user).modelId);
		// Both slots hold model 0, so a swap still leaves model 0 current.
		Gear(user).SwapGear();
		Assert.Equal(0, Slot(user).modelId);
	}

	[Fact]
	public void FireSpendsAmmoAndWaitsForTheInterval()
	{
		PlayerNode user = Level(out _);
		GearManager gear = Gear(user);
		user.GetComponent<Animator>().SetBool("IsShoot", true);
		// A target of -1 hits no one, yet the shot still spends one round. With the 0.1 s
		// interval, four frames are too few to fire again and six are enough, and by then IsShoot
		// has been cleared.
		gear.FireWeapon(-1, 0f);
		Assert.Equal(29, Slot(user).clipAmmo);
		Assert.False(gear.CanFire());
		Engine.Run(4);
		Assert.False(gear.CanFire());
		Assert.True(user.GetComponent<Animator>().GetBool("IsShoot"));
		Engine.Run(2);
		Assert.True(gear.CanFire());
		Assert.False(user.GetComponent<Animator>().GetBool("IsShoot"));
		// An empty clip blocks firing even with reserve left. HasAmmo counts the reserve too, so
		// it is false only when both are 0.
		Slot(user).clipAmmo = 0;
		Assert.False(gear.CanFire());
		Assert.True(gear.HasAmmo());
		Slot(user).reserveAmmo = 0;
		Assert.False(gear.HasAmmo());
	}

	[Fact]
	public void RifleBroadcastsOnANewTargetAndEveryThirdRepeatOthersEachShot()
	{
		PlayerNode user = Level(out _);
		GearManager gear = Gear(user);
		// Four shots at target 5 produce two sends, the first on the new target and a later one
		// carrying 20. Switching to target 6 sends at once with 10.
		for (int i = 0; i < 4; i++) gear.FireWeapon(5, 10f);
		gear.FireWeapon(6, 10f);
		Assert.Equal(new[] { "OnSendShoot = 5/10/False", "OnSendShoot = 5/20/False", "OnSendShoot = 6/10/False" },
			Debug.Lines.Where(l => l.StartsWith("OnSendShoot")));

		// Value 8 is catalog index 7, an SMG in catalog order, and each of its three shots at the
		// same target is sent.
		user = Level(out _, gear1: 8);
		for (int i = 0; i < 3; i++) Gear(user).FireWeapon(5, 10f);
		Assert.Equal(3, Count("OnSendShoot"));
	}

	[Fact]
	public void ReloadRefillsFromTheReserveAfterItsTimeAndHidesTheGunOneSecond()
	{
		PlayerNode user = Level(out _);
		GearManager gear = Gear(user);
		GearManager.WeaponSlot s = Slot(user);
		// The gun's renderer is wired into the slot so that hiding it can be observed.
		Renderer gun = s.m_rendererGun = s.weaponObject.GetComponent<Renderer>();
		// The clip is full after Level, so this call starts nothing and logs nothing.
		gear.TriggerReload();
		Assert.Equal(0, Count("Reload start"));
		// (clip, reserve) before -> after: some left, enough / too little reserve; empty, enough / too little
		foreach (var (clip, reserve, clipAfter, reserveAfter) in new[] { (10, 120, 30, 100), (10, 5, 15, 0), (0, 40, 30, 10), (0, 12, 12, 0) })
		{
			// The gun stays hidden through 49 frames and shows after 51. The ammo is unchanged at
			// 73 frames and moved by 76. The clip fills to 30 from the reserve or takes all of it,
			// so 10 + 5 gives 15 and 0 + 12 gives 12.
			s.clipAmmo = clip;
			s.reserveAmmo = reserve;
			gear.TriggerReload();
			Assert.False(gun.enabled);
			Engine.Run(49);
			Assert.False(gun.enabled);
			Engine.Run(2);
			Assert.True(gun.enabled);
			Engine.Run(22);
			Assert.Equal((clip, reserve), (s.clipAmmo, s.reserveAmmo));
			Engine.Run(3);
			Assert.Equal((clipAfter, reserveAfter), (s.clipAmmo, s.reserveAmmo));
			Assert.False(s.isReloading);
		}
		// Each of the four reloads logs exactly one end.
		Assert.Equal(4, Count("Reload end"));
	}

	[Fact]
	public void HeatLowersTheSpreadUntilItRecovers()
	{
		PlayerNode user = Level(out _);
		// HeatUp(600) lowers the spread from the base 75 to 65 after one frame, and five more
		// frames restore it.
		Gear(user).HeatUp(600f);
		Engine.Frame();
		Assert.Equal(65f, Slot(user).currentSpread, 3);
		Engine.Run(5);
		Assert.Equal(75f, Slot(user).currentSpread, 3);
	}

	[Fact]
	public void RefillClipsAndRefreshStatsFromTheCatalog()
	{
		PlayerNode user = Level(out _, gear1: 1, gear2: 12);
		GearManager.WeaponSlot s = Slot(user);
		// The current slot is the AR4. RefillClips fills the clip to the slot's clipSize of 40
		// even with no reserve. RefreshStatsFromDatabase then restores the catalog's 30 and 120
		// but leaves the 40 rounds in the clip.
		s.clipAmmo = 3;
		s.clipSize = 40;
		s.reserveAmmo = 0;
		Gear(user).RefillClips();
		Assert.Equal(40, s.clipAmmo);
		Gear(user).RefreshStatsFromDatabase();
		Assert.Equal((40, 30, 120), (s.clipAmmo, s.clipSize, s.reserveAmmo));
	}

	// --- combat (PlayerNode) ---

	[Fact]
	public void Fire1OnTheEnemyDamagesItByHeightAndCountsTheHitPoints()
	{
		// enemy height -> damage range (recoil 24 x spread 75..100 %): head x1.5 above 1.4, legs x0.7 at 0.5 and below
		foreach (var (height, min, max, type) in new[] { (0f, 18f, 24f, "WEAPON"), (-0.6f, 27f, 36f, "HEADSHOT"), (0.4f, 12.6f, 16.8f, "WEAPON") })
		{
			// Lowering the enemy by 0.6 puts the level shot in the head zone, and raising it by
			// 0.4 puts it in the leg zone.
			PlayerNode user = Level(out PlayerNode enemy, height: height);
			Press("Fire1");
			float damage = 100f - enemy.m_fHealth;
			Assert.InRange(damage, min, max);
			Assert.Contains(Debug.Lines, l => l.StartsWith("Damage = ") && l.Contains(type));
			Assert.Contains("Ammo = 29 / 120", Debug.Lines);
			// The score is a tenth of the damage, truncated, so 20 damage gives 2 points.
			Assert.Equal((int)(damage * 0.1f), PlayerManager.inst.GetScoreCounter(1).m_nPoint);
		}

		// same side (odd actor numbers): no damage
		Level(out PlayerNode friend, enemyActor: 3);
		Press("Fire1");
		Assert.Equal(100f, friend.m_fHealth);
	}

	[Fact]
	public void Fire1IsBlockedWhileReloadingDeadInWaterOrNotReady()
	{
		PlayerNode enemy;
		PlayerNode user = Level(out enemy);
		// The last round empties the clip and starts a reload. Ten frames later the reload is
		// still running, so the next press does no damage.
		Slot(user).clipAmmo = 1;
		Press("Fire1");
		float hp = enemy.m_fHealth;
		Assert.Equal(1, Count("Reload start"));
		Engine.Run(10);
		Press("Fire1");
		Assert.Equal(hp, enemy.m_fHealth);

		user = Level(out enemy);
		// A dead user cannot fire.
		user.m_fHealth = 0f;
		Press("Fire1");
		Assert.Equal(100f, enemy.m_fHealth);

		user = Level(out enemy);
		// Standing in water also blocks firing.
		user.m_waterState = PlayerNode.WATERSTATE.WATER;
		Press("Fire1");
		Assert.Equal(100f, enemy.m_fHealth);

		user = Level(out enemy);
		Press("Fire1");
		hp = enemy.m_fHealth;
		// This press comes one frame after the first, inside the fire interval.
		Press("Fire1");
		Assert.Equal(hp, enemy.m_fHealth);
	}

	[Fact]
	public void ShotgunHitsInTheConeScaledByDistanceCappedAt200()
	{
		// ITHAKI 37 (index 11): recoil 48 x spread 40..100 %, at 3 units times (10 - 3.73) / 10 x 2.5
		PlayerNode user = Level(out PlayerNode enemy, dist: 3f, gear1: 12);
		Press("Fire1");
		Assert.InRange(100f - enemy.m_fHealth, 30f, 76f);
		Assert.Single(Debug.Lines, l => l.StartsWith("fAddPower"));

		user = Level(out enemy, dist: 1.5f, gear1: 12);
		// With 1000 health and a recoil of 1000 at 1.5 units, the scaled damage passes the cap, so
		// exactly 200 is taken.
		enemy.m_fHealth = 1000f;
		Slot(user).recoil = 1000f;
		Press("Fire1");
		Assert.Equal(800f, enemy.m_fHealth);

		// At 12 units the enemy is beyond the 10 used in the distance scaling and takes nothing.
		user = Level(out enemy, dist: 12f, gear1: 12);
		Press("Fire1");
		Assert.Equal(100f, enemy.m_fHealth);
	}

	[Fact]
	public void SniperShotEndsAiming()
	{
		PlayerNode user = Level(out PlayerNode enemy, gear1: 16);
		// With aiming on, the sniper shot both damages the enemy and turns IsAim off.
		user.SetAiming(true, false);
		Press("Fire1");
		Assert.False(user.GetComponent<Animator>().GetBool("IsAim"));
		Assert.True(enemy.m_fHealth < 100f);
	}

	[Fact]
	public void Fire2SpendsASpecialShotHittingEnemiesAroundTheAimPoint()
	{
		PlayerNode user = Level(out PlayerNode enemy);
		// The friend is actor 3 on the user's side, one unit from the enemy. The special shot
		// kills the enemy with 500, spares the friend and uses up the only shot, so a second Fire2
		// sends nothing.
		PlayerNode friend = Soldier("Friend", new Vector3(1f, 0f, 5f), 180f, false, 3, 3);
		Engine.Frame();
		Press("Fire2");
		Assert.Equal(0, user.m_nSpecialShots);
		Assert.Equal(0f, enemy.m_fHealth);
		Assert.Equal(100f, friend.m_fHealth);
		Assert.Contains("OnSendShoot = -1/500/False", Debug.Lines);
		Press("Fire2");
		Assert.Single(Debug.Lines, l => l.StartsWith("OnSendShoot"));
	}

	[Fact]
	public void Fire3MeleeSendsOnMeleeRPCThatDamagesWhenDelivered()
	{
		PlayerInventory.inst.level = 5;
		PlayerNode user = Level(out PlayerNode enemy, dist: 2f);
		// The melee damage arrives only through the delivered call: health stays at 100 until
		// Deliver, then drops by the power of 50.
		Press("Fire3");
		// assault (class 0) at level 5: 40 + 2 * 5
		Assert.Contains("Melee Power = 50", Debug.Lines);
		Assert.Equal(100f, enemy.m_fHealth);
		PhotonView.SentCall call = Assert.Single(PhotonView.Sent);
		Assert.Equal("OnMeleeRPC", call.method);
		call.Deliver();
		Assert.Equal(50f, enemy.m_fHealth);
		Assert.Contains(Debug.Lines, l => l.StartsWith("Damage = ") && l.Contains("MELEE"));

		// too far, or behind
		foreach (float z in new[] { 2.5f, -2f })
		{
			// At 2.5 units the enemy is out of reach, and at -2 it stands behind; neither case
			// sends a call.
			Level(out enemy, dist: z);
			Press("Fire3");
			Assert.Empty(PhotonView.Sent);
		}
	}

	[Fact]
	public void WaterGuardSoundAndShootAnimDoWhatTheirLinesSay()
	{
		PlayerNode user = Level(out _);
		Animator anim = user.GetComponent<Animator>();
		CapsuleCollider body = user.GetComponent<CapsuleCollider>();
		user.m_waterState = PlayerNode.WATERSTATE.WATER;
		// Underwater the capsule lies along z (direction 2) with its centre at 0.25. Back on the
		// surface it stands along y (direction 1) at 0.85.
		user.SetUnderwater(true);
		Assert.Equal((PlayerNode.WATERSTATE.WATERUNDER, true, 2, 0.25f), (user.m_waterState, anim.GetBool("IsUnderWater"), body.direction, body.center.y));
		user.SetUnderwater(false);
		Assert.Equal((PlayerNode.WATERSTATE.WATER, false, 1, 0.85f), (user.m_waterState, anim.GetBool("IsUnderWater"), body.direction, body.center.y));

		// Guarding reaches the animator only after a delay of 49 to 51 frames, while turning it
		// off is immediate.
		user.SetGuarding(true);
		Engine.Run(49);
		Assert.False(anim.GetBool("IsGuard"));
		Engine.Run(2);
		Assert.True(anim.GetBool("IsGuard"));
		user.SetGuarding(false);
		Assert.False(anim.GetBool("IsGuard"));

		user.SetSoundPlaying(true);
		Assert.True(user.GetComponent<AudioSource>().isPlaying);
		user.SetSoundPlaying(false);
		Assert.False(user.GetComponent<AudioSource>().isPlaying);

		anim.SetBool("IsShoot", true);
		user.StopShootAnim();
		Assert.False(anim.GetBool("IsShoot"));
	}
}
