/*
 * Drives one mech per pad in FreeForAll and checks movement, dashing, fuel, the weapons and their
 * HUD lines, damage, kills and respawn, pickups, the blade, paint schemes, camera views, aiming
 * and minimaps. The helpers reach player n's controlled object through Player(n).co. InFront
 * places a target mech along player 1's forward, so straight shots meet it. Most checks read the
 * HUD lines in the output, where "(hidden)" is printed for a value that is not shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program.Tests.Game;

namespace Program.Tests
{
	// Playing a mech in FreeForAll with a gamepad: player 1 is the template "Player" on pad 1,
	// player 2 is "Player(Clone)[1]" on pad 2.
	public class MechTests
	{
		/// <summary>
		/// These are path prefixes for player 1's HUD, player 2's HUD and player 1's right arm.
		/// Replace turns the arm prefix into the paths of the Overhull plates on the frame.
		/// </summary>
		const string Hud = "Player/UIandCam/HUD/", Hud2 = "Player(Clone)[1]/UIandCam/HUD/", Arm = "Player/Mech/Torso/Frame/ArmR/";

		static Transform Mech(int n) => Player(n).co.transform;
		static d_wep_Gun MG => Get<d_wep_Gun>("Player/Mech/Torso/Weapons/MG");
		/// <summary>
		/// Only the position changes, not the rotation, and the distance is measured along player
		/// 1's forward at the moment of the call.
		/// </summary>
		static void InFront(int target, float distance) => Mech(target).position = Mech(1).position + Mech(1).forward * distance;

		[Fact]
		public void SticksDriveTurnAndPitch()
		{
			var game = new Game("FreeForAll");
			Vector3 start = Mech(1).position, ahead = Mech(1).forward;
			// Forty steps of full forward stick reach the 10 mps cap. They move the mech 5 to 8
			// units ahead while its height stays within 0.05 of zero.
			game.Do("40 pad1.LeftStickY=1");
			Assert.Contains(Hud + "CockpitCanvas/Speed: 10mps/10", game.Out);
			Assert.InRange(Vector3.Dot(Mech(1).position - start, ahead), 5, 8);
			Assert.InRange(Mech(1).position.y, -0.05f, 0.05f);
			game.Do("20 pad1.RightStickX=1", "10 pad1.RightStickY=1");
			Assert.InRange(Vector3.Angle(ahead, Mech(1).forward), 45, 50);
			// The value 338.4 is the wrapped form of a pitch of -21.6 degrees on the drone mount.
			Assert.Equal(338.4f, Obj("Player/Mech/DronePitch").transform.localEulerAngles.x, 1);
		}

		[Fact]
		public void ADashesAlongTheStick()
		{
			// Holding the stick right and tapping A for two steps starts a dash whose velocity has
			// a component of 10 along the mech's right.
			var game = new Game("FreeForAll").Do("5 pad1.LeftStickX=1", "2 pad1.A pad1.LeftStickX=1");
			var legs = Obj("Player/Mech/Legs");
			Assert.True(legs.GetComponent<m_Mech>().isDashing);
			Assert.Equal(10, Vector3.Dot(legs.GetComponent<m_Mech>().worlddashvelo, Mech(1).right), 2);
			Assert.False(Get<Toggle>(Hud + "CockpitCanvas/Dash").isOn);
			var anim = legs.GetComponent<Animator>().parameters;
			Assert.Equal(true, anim["boostEngagedBool"]);
			Assert.NotEqual(0f, (float)anim["xFloat"]);
			// After forty more steps DashCount reads 1. Seventy steps later the Dash toggle is
			// back on and boostEngagedBool is cleared.
			game.Do("40 pad1.LeftStickX=1");
			Assert.Equal("1", Text(Hud + "CockpitCanvas/DashCount"));
			game.Do("wait 70");
			Assert.True(Get<Toggle>(Hud + "CockpitCanvas/Dash").isOn);
			Assert.Equal(false, anim["boostEngagedBool"]);
		}

		[Fact]
		public void FuelDrainsFasterWhileMovingAndStopsTheMechAtZero()
		{
			// After F R, 49 idle steps bring the gauge to 99, while fifty steps of driving bring
			// it to 97, so moving burns fuel faster.
			var game = new Game("FreeForAll").Do("F R", "wait 49");
			Assert.Contains(Hud + "CockpitCanvas/Fuel: Fuel:99", game.Out);
			game.Do("50 pad1.LeftStickY=1");
			Assert.Contains(Hud + "CockpitCanvas/Fuel: Fuel:97", game.Out);
			// With player 2 almost out of fuel, thirty steps of full stick must move it less than
			// 0.05 units.
			Player(2).co.fuel = 0.01f;
			Vector3 start = Mech(2).position;
			game.Do("30 pad2.LeftStickY=1");
			Assert.True((Mech(2).position - start).magnitude < 0.05f);
			game.Do("F O");
			Assert.Contains(Hud + "CockpitCanvas/Fuel: (hidden)", game.Out);
		}

		[Fact]
		public void RightBumperFiresAndXReloads()
		{
			// Two steps of fire spend one round. They leave one round in LiveFire and one casing,
			// with the muzzle flash shown and the Chambered toggle off.
			var game = new Game("FreeForAll").Do("2 pad1.RightBumper");
			Assert.Contains(Hud + "CockpitCanvas/Weapon: MG:29/3", game.Out);
			Assert.Equal(1, Obj("LiveFire").transform.childCount);
			Assert.Equal(1, Obj("casingsCollector").transform.childCount);
			Assert.True(Obj("Player/Mech/Torso/Weapons/MG/Muzzle/Flash").activeSelf);
			Assert.False(Get<Toggle>(Hud + "CockpitCanvas/Chambered").isOn);
			// Two more steps fire nothing, while five do, so consecutive shots are more than two
			// steps apart.
			game.Do("2 pad1.RightBumper");
			Assert.Equal(29, MG.currAmmo);
			game.Do("5 pad1.RightBumper");
			Assert.Equal(28, MG.currAmmo);
			game.Do("pad1.X");
			Assert.Contains(Hud + "CockpitCanvas/Weapon: MG-Reloading:3(3>2)", game.Out);
			// No shot while reloading; the reload takes its whole remagRate, 3 s.
			game.Do("wait 5", "pad1.RightBumper", "wait 130");
			// Including the tap, 136 steps after X the reload is still running and the magazine is
			// unchanged. Twenty more steps finish it at 30 rounds with 2 magazines.
			Assert.Equal(28, MG.currAmmo);
			Assert.True(MG.remagging);
			game.Do("wait 20");
			Assert.Contains(Hud + "CockpitCanvas/Weapon: MG:30/2", game.Out);
			// With one round left, a single shot empties the magazine and a reload starts without
			// X.
			MG.currAmmo = 1;
			game.Do("pad1.RightBumper");
			Assert.True(MG.remagging);
		}

		[Fact]
		public void YStepsDPadPicksAndBackHoldsFire()
		{
			// Y steps to the next weapon, the cannon. D-pad left picks the rockets directly.
			var game = new Game("FreeForAll").Do("pad1.Y");
			Assert.Contains(Hud + "CockpitCanvas/Weapon: Cannon:5/2", game.Out);
			game.Do("pad1.Left");
			Assert.Contains(Hud + "CockpitCanvas/Weapon: Rockets:4/2", game.Out);
			// While Back is held, the bumper fires nothing. D-pad up then returns to the MG.
			game.Do("5 pad1.Back pad1.RightBumper");
			Assert.Equal(0, Obj("LiveFire").transform.childCount);
			game.Do("pad1.Up");
			Assert.Equal("MG:30/3", Text(Hud + "CockpitCanvas/Weapon"));
		}

		[Fact]
		public void ShotsHurtAnotherMechByTypeAndDamageLevel()
		{
			// At x1 a bullet logs 1d, as in the battle log test. After two Equals presses on D the
			// same hit logs 2d, and the shooter's own hull stays at 100.
			var game = new Game("FreeForAll").Do("D Equals", "D Equals");
			InFront(2, 10);
			game.Do("8 pad1.RightBumper");
			Assert.Contains(Hud2 + "Hull: Hull:98/100", game.Out);
			Assert.Contains("/Damage: 2d-bullet", game.Out);
			Assert.Equal(100, Player(1).materiel.hull);
			game.Do("H Minus", "H Minus");
			Assert.True(Player(2).UIandCam.dmg2.activeSelf && !Player(2).UIandCam.dmg3.activeSelf);
			// Lifting the target away means the next round meets nothing. That round is still in
			// LiveFire after 61 steps and gone 110 steps later.
			Mech(2).position += Vector3.up * 50;
			game.Do("wait 60", "pad1.RightBumper");
			Assert.Equal(1, Obj("LiveFire").transform.childCount);
			game.Do("wait 110");
			Assert.Equal(0, Obj("LiveFire").transform.childCount);
		}

		[Fact]
		public void AKillScoresShowsDeathAndLeavesARagdoll()
		{
			var game = new Game("FreeForAll");
			InFront(2, 10);
			// With hull set to 1, the first hit kills. The shooter's score shows a kill and the
			// victim's shows a death.
			Player(2).materiel.hull = 1;
			game.Do("8 pad1.RightBumper");
			Assert.Contains(Hud + "Score: K:1/D:0", game.Out);
			Assert.Contains(Hud2 + "Score: K:0/D:1", game.Out);
			Assert.True(Player(2).UIandCam.cockpitGraphicBroken.activeInHierarchy);
			Assert.Contains(Hud2 + "CockpitCanvas/Weapon: (hidden)", game.Out);
			Assert.NotNull(Obj("MechExplosion(Clone)"));
			var ragdoll = Obj("Player2RD").GetComponentsInChildren<Rigidbody>();
			Assert.NotEmpty(ragdoll);
			Assert.All(ragdoll, r => Assert.False(r.isKinematic));
			// The wreck has no body to take its own boons; its parts come to rest on the ground.
			game.Do("wait 30");
			// The dropped boons are found as clones carrying a Boon component.
			var dropped = Engine.Objects.Where(o => o.GetComponent<Boon>() != null && o.name.EndsWith("(Clone)")).ToList();
			Assert.NotEmpty(dropped);
			Assert.All(ragdoll, r => { Assert.True(r.position.y >= 0.59f); Assert.Equal(0, r.velocity.magnitude, 2); });
			// H Minus lowers player 1's hull so the boon has something to give. Taking it destroys
			// the object, and a destroyed UnityEngine object converts to false.
			game.Do("H Minus");
			Mech(1).position = dropped[0].transform.position;
			game.Do("wait 1");
			Assert.False(dropped[0]);
			// Player 2 respawns with A, joins player 1's faction and is killed again. The log
			// records a Betrayal error, and the kill count stays at 1.
			game.Do("pad2.A");
			Player(2).faction = Player(1).faction;
			InFront(2, 10);
			Player(2).materiel.hull = 1;
			game.Do("wait 50", "8 pad1.RightBumper");
			Assert.Contains("[error] Betrayal!", Engine.log);
			Assert.Equal(1, Player(1).killcount);
		}

		[Fact]
		public void ADeadMechRespawnsWithA()
		{
			// Before dying, player 2 switches to the cockpit view, steps to the cannon and fires.
			// Once dead, its camera mount hangs under DeadRot and its map icon is off.
			var game = new Game("FreeForAll").Do("pad2.Back pad2.Up", "pad2.Y", "3 pad2.RightBumper", "K Alpha2", "wait 5");
			Assert.True(((c_Mech)Player(2).co).dead);
			Assert.Equal("DeadRot", Player(2).co.camMount.parent.name);
			Assert.False(Player(2).UIandCam.mymapicon.activeSelf);
			Mech(2).position = new Vector3(3, 0, 3);
			// Although player 2 was moved to (3, 0, 3), A revives it on one of the spawn spots. It
			// comes back with full hull and the MG at 30/3.
			game.Do("pad2.A");
			Assert.False(((c_Mech)Player(2).co).dead);
			Assert.Equal("CockpitLoc", Player(2).co.camMount.parent.name);
			Assert.True(Player(2).UIandCam.mymapicon.activeSelf);
			Assert.Contains(Mech(2).position.ToString(), g_GameManager.gm.spawnmanager.spawnspots.Select(s => s.position.ToString()));
			Assert.Contains(Hud2 + "Hull: Hull:100/100", game.Out);
			Assert.Contains(Hud2 + "CockpitCanvas/Weapon: MG:30/3", game.Out);
		}

		[Fact]
		public void FallingOffTheArenaOrIntoTheKillFieldKills()
		{
			var game = new Game("FreeForAll");
			// At x = 150 the mech is still alive after 40 steps and dead after 100.
			Mech(1).position = new Vector3(150, 0, 0);
			game.Do("wait 40");
			Assert.False(((c_Mech)Player(1).co).dead);
			game.Do("wait 60");
			Assert.True(((c_Mech)Player(1).co).dead);
			// Player 2 moved to (-30, 0, 30) has a death on its score within one step.
			Mech(2).position = new Vector3(-30, 0, 30);
			game.Do("wait 1");
			Assert.Contains(Hud2 + "Score: K:0/D:1", game.Out);
		}

		[Fact]
		public void BoonsGiveAmmoArmorAndFuelUpToTheCap()
		{
			var game = new Game("FreeForAll").Do("F R");
			// The crate at this spot adds a magazine, giving MG 30/4, and disappears.
			Mech(1).position = new Vector3(10, 0, -10);
			game.Do("wait 1");
			Assert.Contains(Hud + "CockpitCanvas/Weapon: MG:30/4", game.Out);
			// Runner.Find throws ArgumentException when no object matches, which is how this check
			// asserts that the object is gone.
			Assert.Throws<System.ArgumentException>(() => Obj("AmmoCrate"));
			Mech(1).position = new Vector3(-10, 0, -10);
			game.Do("wait 1");
			// The armor pack stays while the hull is full, and it is taken once the hull has
			// dropped, which restores 100/100.
			Assert.NotNull(Obj("ArmorPack"));
			Mech(1).position = Vector3.zero;
			game.Do("H Minus");
			Mech(1).position = new Vector3(-10, 0, -10);
			game.Do("wait 1");
			Assert.Contains(Hud + "Hull: Hull:100/100", game.Out);
			Mech(1).position = new Vector3(10, 0, 10);
			game.Do("wait 1");
			// The pickup at (10, 0, 10) raises fuel above 120.
			Assert.True(Player(1).co.fuel > 120);
			// With OverHull at +1, H Equals brings the hull to 125/100 and shows only the first
			// overhull plate. Two H Minus presses bring it to 75 and hide that plate.
			game.Do("O Equals", "H Equals");
			Assert.Contains(Hud + "Hull: Hull:125/100", game.Out);
			Assert.True(Obj(Arm.Replace("ArmR/", "Overhull1")).activeSelf);
			Assert.False(Obj(Arm.Replace("ArmR/", "Overhull2")).activeSelf);
			game.Do("H Minus", "H Minus");
			Assert.Contains(Hud + "Hull: Hull:75/100", game.Out);
			Assert.False(Obj(Arm.Replace("ArmR/", "Overhull1")).activeSelf);
		}

		[Fact]
		public void TheBladeDrawsSlashesAndHolsters()
		{
			// D-pad down draws the blade: the HUD reads Readying, and twenty steps later Readied,
			// with the mesh moved under Hand.
			var game = new Game("FreeForAll").Do("pad1.Down");
			Assert.Contains(Hud + "CockpitCanvas/Weapon: Blade:Readying", game.Out);
			game.Do("wait 20");
			Assert.Contains(Hud + "CockpitCanvas/Weapon: Blade:Readied", game.Out);
			Assert.Equal("Hand", Obj("BladeMesh").transform.parent.name);
			// Player 2 stands 1.5 units below the blade's edge. Ten steps of slashing take its
			// hull to between 90 and 99.5.
			Mech(2).position = Obj(Arm + "Hand/BladeMesh/Hot/Edge").transform.position - Vector3.up * 1.5f;
			game.Do("10 pad1.RightBumper");
			Assert.Contains(Hud + "CockpitCanvas/Weapon: Blade:Engaged", game.Out);
			Assert.InRange(Player(2).materiel.hull, 90, 99.5f);
			// With melee instakill on, three slashes kill. D-pad up then returns the blade to
			// Holster.
			game.Do("M", "3 pad1.RightBumper");
			Assert.True(((c_Mech)Player(2).co).dead);
			game.Do("pad1.Up", "wait 20");
			Assert.Equal("Holster", Obj("BladeMesh").transform.parent.name);
		}

		[Fact]
		public void BackWithBumpersStepsThePaintScheme()
		{
			// Back with RB steps the scheme forward to 1, which puts RedBase on the hull.
			var game = new Game("FreeForAll").Do("pad1.Back pad1.RightBumper");
			var schemes = Get<ColorSchemes>("Player/Mech/Schemes");
			Assert.Equal(1, schemes.currcolor);
			Assert.Equal("RedBase", Get<MeshRenderer>("Player/Mech/Torso/Frame/Hull").sharedMaterial.name);
			// From 1, two steps back land on 2, so stepping back below 0 wraps round.
			game.Do("pad1.Back pad1.LeftBumper", "pad1.Back pad1.LeftBumper");
			Assert.Equal(2, schemes.currcolor);
			Assert.Equal("BlueArmor", Get<MeshRenderer>("Player/Mech/Torso/Frame/Plating").sharedMaterial.name);
		}

		[Fact]
		public void BackWithDPadSwitchesCockpitAndDroneView()
		{
			// Back with Up moves the camera mount to CockpitLoc and shows the cockpit graphic.
			// Back with Down moves it to DroneLoc and hides the graphic.
			var game = new Game("FreeForAll").Do("pad1.Back pad1.Up");
			Assert.Equal("CockpitLoc", Player(1).co.camMount.parent.name);
			Assert.True(Player(1).UIandCam.cockpitGraphic.activeSelf);
			Assert.Contains(Hud + "CockpitCanvas/Weapon: MG:30/3", game.Out);
			game.Do("pad1.Back pad1.Down");
			Assert.Equal("DroneLoc", Player(1).co.camMount.parent.name);
			Assert.False(Player(1).UIandCam.cockpitGraphic.activeSelf);
		}

		[Fact]
		public void TheFireControlRayAimsEveryWeapon()
		{
			var game = new Game("FreeForAll").Do("wait 1");
			Transform aim = Obj("AimLoc").transform, target = Obj("FcsTarget").transform;
			// With nothing ahead, the fire control target sits 100 units from AimLoc.
			Assert.Equal(100, Vector3.Distance(aim.position, target.position), 1);
			InFront(2, 12);
			game.Do("wait 1");
			// With player 2 twelve units ahead, the target lands on it, and each of the first
			// three weapons points within one degree of the target.
			Assert.Equal(1.5f, Vector3.Distance(target.position, Mech(2).position + Vector3.up * 1.5f), 1);
			foreach (Weapon w in Get<WeaponSelector>("Player/Mech/Torso/Weapons").wep.Take(3))
				Assert.True(Vector3.Angle(w.transform.forward, target.position - w.transform.position) < 1);
			// The kill field's trigger, on Ignore Raycast, is no aim point.
			Vector3 field = Obj("KillField").transform.position - Mech(1).position;
			// Player 1 turns flat toward the kill field, so only that trigger lies along the ray.
			Mech(1).rotation = Quaternion.LookRotation(new Vector3(field.x, 0, field.z));
			game.Do("wait 1");
			Assert.Equal(100, Vector3.Distance(aim.position, target.position), 1);
		}

		[Fact]
		public void EachPlayerHasItsOwnMinimap()
		{
			new Game("FreeForAll").Do("wait 1");
			for (int n = 1; n <= 2; n++)
			{
				p_UIandCam ui = Player(n).UIandCam;
				// Player n's drone camera renders into Minimap n, which is also the texture its
				// minimap image shows. Its map icon sits on layer 9 + n, giving each player a
				// layer of its own.
				Assert.Equal("Minimap" + n, ui.uavcam.targetTexture.name);
				Assert.Same(ui.uavcam.targetTexture, ui.minimapimage.texture);
				Assert.Equal(9 + n, ui.mymapicon.layer);
			}
		}
	}
}
