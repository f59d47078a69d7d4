/*
 * Checks the Mission scene: one squad on one screen, the objective text, mission completion and
 * failure, and the scripted machines: tank, truck, helicopter, turret, battleship, bomber and the
 * squad's movers. Rockets builds the command list for player 1's rocket salvos. ExplosionAt looks
 * for an explosion clone near a point. AimError measures how far a gun points away from player 1's
 * materiel. Several tests start more than one Game, and each one reloads the scene from a reset
 * engine.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Program.Tests.Game;

namespace Program.Tests
{
	public class MissionTests
	{
		// Player 1 picks its rockets (d-pad left) and fires n, one tap of RB every 25 frames.
		static string[] Rockets(int n) => new[] { "pad1.Left" }.Concat(Enumerable.Repeat(new[] { "pad1.RightBumper", "wait 25" }, n).SelectMany(c => c)).ToArray();

		/// <summary>
		/// A match needs both the name and a distance under 0.1 units, so an explosion elsewhere
		/// does not count.
		/// </summary>
		static bool ExplosionAt(Vector3 p) => Engine.Objects.Any(o => o.name == "MechExplosion(Clone)" && (o.transform.position - p).magnitude < 0.1f);

		/// <summary>
		/// This is the angle in degrees between the gun's forward and the line from the gun to
		/// player 1, where 0 means aimed straight at it.
		/// </summary>
		static float AimError(string gun) => Vector3.Angle(Obj(gun).transform.forward, Player(1).materiel.transform.position - Obj(gun).transform.position);

		[Fact]
		public void MissionPutsEveryPlayerInOneSquadOnOneScreenAndShowsTheObjectiveForItsTime()
		{
			var game = new Game("Mission").Do("wait 1");
			// Every controller, active or not, belongs to Anf Squad, and only one player is
			// active.
			Assert.All(g_GameManager.gm.playerControllers, p => Assert.Equal("Anf Squad", p.faction));
			Assert.Contains("PlayerCount: Players set at 1", game.Out);
			Assert.False(Player(2).gameObject.activeSelf);
			Assert.Contains("GameManager/Canvas/GameStatus: Destroy the turret and the tank, protect the depot", game.Out);
			// The objective is still shown 96 steps in and hidden by 106.
			game.Do("wait 95");
			Assert.True(Obj("GameStatus").activeSelf);
			game.Do("wait 10");
			Assert.Contains("GameManager/Canvas/GameStatus: (hidden)", game.Out);
		}

		[Fact]
		public void DestroyingEveryTargetCompletesTheMissionAndLosingTheDepotFailsIt()
		{
			var game = new Game("Mission").Do("wait 1");
			Assert.Equal(2, g_GameManager.gm.rules.destructObjects.Count);
			Assert.Single(g_GameManager.gm.rules.protectObjects);
			// Four rockets straight ahead are enough to destroy the tank, which leaves its
			// explosion at the body, and the mission is complete.
			game.Do(Rockets(4)).Do("wait 60");
			Assert.False(Obj("Tank/Body").activeSelf);
			Assert.True(ExplosionAt(Obj("Tank/Body").transform.position));
			Assert.Contains("GameManager/Canvas/GameStatus: Mission Complete", game.Out);
			Assert.Contains("GameManager/Canvas/AfterMission/Options: Restart | Back to Main", game.Out);

			// A fresh game turns player 1 with the right stick for fifty steps. Two rockets fired
			// that way fail the mission and show the AfterMission panel.
			game = new Game("Mission").Do("wait 1", "50 pad1.RightStickX=-0.75").Do(Rockets(2)).Do("wait 30");
			Assert.Contains("GameManager/Canvas/GameStatus: Mission Failed", game.Out);
			Assert.True(Obj("AfterMission").activeSelf);
		}

		[Fact]
		public void TankDrivesToItsTargetAimsAtThePlayerAndFiresOnceTheTurretIsGone()
		{
			// Two rockets remove the turret. After 150 more steps the tank targets player 1,
			// stands at z 28, aims within 2 degrees and has fired both its cannon and its MG.
			var game = new Game("Mission").Do(Rockets(2)).Do("wait 150");
			Assert.Equal(Player(1).materiel, Get<ai_Tank>("Tank").targetedMateriel);
			Assert.Equal(28, Obj("Tank/Body").transform.position.z, 0);
			Assert.True(AimError("Tank/Body/Ring/Barrel") < 2);
			Assert.Contains("Dealer: Tank>", game.Out);
			Assert.Contains("Damage: 45d 1cannon", game.Out);
			Assert.True(Get<d_wep_Gun>("Tank/Body/Ring/Barrel/MG").currAmmo < 30);
		}

		[Fact]
		public void TruckFindsThePlayerSteersOffTheRockDrivesAndShootsWhenTheTargetIsSlowOrClose()
		{
			var game = new Game("Mission").Do("wait 5");
			// Five steps in, the first direction check is set and the truck's steering input stays
			// above -0.5.
			Assert.True(Get<aiB_Move>("Truck").dirchecks[0]);
			Assert.True(Get<c_Truck>("Truck/Body").lsx > -0.5f);
			// After 150 more steps the truck targets player 1, has moved more than 5 units from
			// (25, 0, -40), aims within 5 degrees and has fired.
			game.Do("wait 150");
			Assert.Equal(Player(1).materiel, Get<aiB_Detect>("Truck/Body").targetedMateriel);
			Assert.True((Obj("Truck/Body").transform.position - new Vector3(25, 0, -40)).magnitude > 5);
			Assert.True(AimError("Truck/Body/Ring/Pitch") < 5);
			Assert.Contains("Dealer: Truck>", game.Out);
			// A dealer without materiel in range is passed over, not a failed scan.
			var post = new GameObject("Post") { layer = 8 };
			post.AddComponent<SphereCollider>();
			post.AddComponent<DamageDealer>().faction = "Post";
			post.transform.position = Obj("Truck/Body").transform.position + Vector3.right * 3;
			game.Do("wait 30");
			Assert.Equal(0, Engine.errors);
			Assert.Equal(Player(1).materiel, Get<aiB_Detect>("Truck/Body").targetedMateriel);

			// Its second shooter holds fire at a fast target beyond tooclose only. Its rockets hold
			// one round, so a shot shows as an empty magazine.
			int Rounds() => Get<d_wep_Gun>("Truck/Body/Ring/Pitch/Rockets2").currAmmo;
			// Sixty steps of driving make player 1 fast. The second shooter sees it beyond
			// tooclose and holds its single round.
			game = new Game("Mission").Do("60 pad1.LeftStickY=1");
			aiB_Shoot shooter = Obj("Truck").GetComponents<aiB_Shoot>()[1];
			Assert.True(shooter.enemyinsights);
			Assert.True(shooter.targetdist > shooter.tooclose);
			Assert.Equal(1, Rounds());
			// Once the stick is released the target slows, and the round is fired.
			game.Do("wait 60");
			Assert.Equal(0, Rounds());
			game = new Game("Mission").Do("wait 1");
			// With tooclose raised to 50 the same drive counts as close, so the shot goes off
			// while player 1 is still moving.
			Obj("Truck").GetComponents<aiB_Shoot>()[1].tooclose = 50;
			game.Do("60 pad1.LeftStickY=1");
			Assert.Equal(0, Rounds());
		}

		[Fact]
		public void StrafeTargetSendsTheTrucksMoveTargetBehindThePlayerOrSpiralsIt()
		{
			// Damage off, so player 1 stands for the whole turn.
			var game = new Game("Mission").Do("D Minus", "D Minus", "wait 148");
			Transform mech = Player(1).materiel.transform;
			Vector3 offset = Obj("Truck/MoveTarget").transform.position - mech.position;
			// The strafing truck's move target sits 15 units behind player 1, on its center line.
			Assert.Equal(-15, Vector3.Dot(offset, mech.forward), 0);
			Assert.Equal(0, Vector3.Dot(offset, mech.right), 0);
			// The orbiting truck's target turns a whole turn about the player, nearer at each look.
			Vector3 Orbit() { Vector3 o = Obj("OrbitTruck/MoveTarget").transform.position - mech.position; o.y = 0; return o; }
			Vector3 last = Orbit();
			float start = last.magnitude, turned = 0;
			// There are forty looks, ten steps apart. The distance may never grow by more than
			// 0.05, and the summed angle must pass a full turn while ending more than 2 units
			// nearer than it started.
			for (int look = 0; look < 40; look++)
			{
				game.Do("wait 10");
				Vector3 now = Orbit();
				Assert.True(now.magnitude <= last.magnitude + 0.05f, $"{last.magnitude} then {now.magnitude}");
				turned += Vector3.Angle(last, now);
				last = now;
			}
			Assert.True(turned >= 360 && last.magnitude < start - 2);
		}

		[Fact]
		public void HelicopterHoldsItsHeightFliesToItsTargetSpinsItsRotorAndFires()
		{
			var game = new Game("Mission").Do("wait 1");
			Transform body = Obj("Squad/Heli/Body").transform, rotor = Obj("Squad/Heli/Body/Rotor").transform;
			float far = (body.position - Obj("Depot").transform.position).magnitude;
			// Over 200 steps the body settles at a height of 14.5 and closes more than 20 units on
			// the depot.
			game.Do("wait 200");
			Assert.Equal(14.5f, body.position.y, 1);
			Assert.True((body.position - Obj("Depot").transform.position).magnitude < far - 20);
			// The rotor turns a visible angle each step, not a sliver nor a whole turn.
			Vector3 spin = rotor.localRotation * Vector3.forward;
			game.Do("wait 1");
			Assert.InRange(Vector3.Angle(spin, rotor.localRotation * Vector3.forward), 10, 90);
			Assert.Contains("Dealer: Heli>", game.Out);
		}

		[Fact]
		public void NanjouReikaPutsEachMoversTargetOnItsOwn()
		{
			new Game("Mission").Do("wait 1");
			var movers = Get<NanjouReika>("Squad").movers;
			Assert.Equal(2, movers.Count);
			// Both of the squad's movers get the depot's position as their move target.
			Assert.All(movers, m => Assert.Equal(Obj("Depot").transform.position, m.moveTarget.position));
		}

		[Fact]
		public void TurretTurnsToThePlayerFiresAndDiesInAnExplosion()
		{
			// After 60 steps the ring faces 180 degrees, the gun aims within 2 degrees and player
			// 1 has lost hull.
			var game = new Game("Mission").Do("wait 60");
			Assert.Equal(180, Obj("Turret/Ring").transform.eulerAngles.y, 0);
			Assert.True(AimError("Turret/Ring/Pitch") < 2);
			Assert.Contains("Dealer: Turret>", game.Out);
			Assert.NotEqual("Hull:100/100", Text("Player/UIandCam/HUD/Hull"));
			// Two rockets switch the turret off and leave an explosion at (0, 0, 15).
			game.Do(Rockets(2)).Do("wait 30");
			Assert.False(Obj("Turret").activeSelf);
			Assert.True(ExplosionAt(new Vector3(0, 0, 15)));
		}

		[Fact]
		public void BattleshipRadarAimsEachTurretEnginesSlowItAndAtZeroItExplodesAndStopsFiring()
		{
			var game = new Game("Mission").Do("wait 1");
			c_Battleship ship = Get<c_Battleship>("Battleship");
			// Each of the battleship's aimers has player 1 as its aim target.
			Assert.All(ship.aimers, a => Assert.Equal(Player(1).materiel.transform, a.aimTarget));
			game.Do("50 pad1.RightStickX=0.75").Do(Rockets(4)).Do("wait 50");
			// Removing carriage returns lets the expected engine lines match whatever line ending
			// the output uses.
			Assert.Contains("4.1525426\nEngine1\n3.305085\nEngine2", game.Out.Replace("\r", ""));
			Assert.True(ship.dead && ship.isexploding);
			// Once the ship is dead and exploding, none of its guns has its trigger down, yet
			// explosions keep being added over the next 50 steps.
			Assert.All(ship.GetComponentsInChildren<d_wep_Gun>(), g => Assert.False(g.triggersDown));
			int booms = Engine.Objects.Count(o => o.name == "MechExplosion(Clone)");
			game.Do("wait 50");
			Assert.True(Engine.Objects.Count(o => o.name == "MechExplosion(Clone)") > booms);
		}

		[Fact]
		public void BomberCarriesThePlayersTiesTheSpawnSpotsToThemAndLeaves()
		{
			var game = new Game("Mission").Do("wait 1");
			Rigidbody mech = Obj("Player/Mech").GetComponent<Rigidbody>();
			// At the start the bomber carries player 1's body forward at more than 5 along z.
			// Spot1 is parented to the mech, so the spawn spot travels with it.
			Assert.Contains(mech, Get<moveBomber>("Bomber").cargo);
			Assert.True(mech.velocity.z > 5);
			Assert.Equal(mech.transform, Obj("Spot1").transform.parent);
			// The bomber is still active after 141 steps and gone by 161.
			game.Do("wait 140");
			Assert.True(Obj("Bomber").activeSelf);
			game.Do("wait 20");
			Assert.False(Obj("Bomber").activeSelf);
		}
	}
}
