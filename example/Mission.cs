// The Mission scene: the shared match under r_Mission, its objectives (MissionObjectsArray), the
// bomber that carries the spawn manager, and the enemy units built as their scripts find each
// other: a tank, two trucks on the modular AI (one orbiting), a turret, a battleship, and a
// helicopter with a third truck led by NanjouReika. Boxes lie along the world axes, so a turned
// unit's box sizes are given in world axes.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	partial class Match
	{
		const string Enemy = "Red Front";

		public static void Mission() => new Match(null).MissionUnits();

		void MissionUnits()
		{
			// Player 1 starts at (0, 0, -20) facing +z; the bomber's push carries it to about z -13.
			Text status = Label(canvas, "GameStatus");
			GameObject after = Obj("AfterMission", canvas).Off();
			Label(after, "Options", "Restart | Back to Main");
			rules.Add<r_Mission>(r =>
			{
				r.missionObjective = "Destroy the turret and the tank, protect the depot";
				r.gamestatusText = status; r.aftermissionoptionsObject = after; r.useprotect = true; r.textTimer = 2;
			});

			// The battle log merges runs of blade hits into one row.
			manager.GetComponent<g_GameManager>().storeDamage = true;

			// The bomber between the game manager and the spawn manager: the players start in it.
			GameObject bomber = Obj("Bomber", manager);
			spawner.transform.SetParent(bomber.transform);
			Mesh(bomber, "Fuselage", Mat("Bomber"), 0, 10, 0);
			bomber.Add<moveBomber>(b => { b.speed = 10; b.travelrange = 30; });

			GameObject depot = Obj("Depot", null, -30, 0, -13);
			depot.Add<BoxCollider>(b => { b.size = new Vector3(6, 6, 8); b.center = new Vector3(0, 3, 0); });
			depot.Add<buckstop>();
			Mesh(depot, "Mesh", Mat("Depot"));
			Materiel(depot).rootObj = depot;
			Obj("Rock", null, 22, 1, -36).Add<BoxCollider>(b => b.size = new Vector3(2, 2, 2));

			GameObject turret = Turret(null, "Turret", 0, 0, 15, 4.6f).Turn(0, 150, 0);
			turret.Add<BoxCollider>(b => { b.size = new Vector3(3, 4, 3); b.center = new Vector3(0, 2, 0); });
			turret.Add<buckstop>();
			turret.Add<aiB_Detect>(d => d.layerMask = Mask(Mechs));
			GameObject tank = Tank(0, 45, 28);
			GameObject truck = Truck(null, "Truck", 25, -40);
			truck.Add<ai_StrafeTarget>(s => s.prefdist = 15);
			// A third truck whose move target spirals in about the player it finds.
			Truck(null, "OrbitTruck", 8, -45).Add<ai_StrafeTarget>(s => s.decayingorbit = true);
			Battleship(50, -13);

			GameObject squad = Obj("Squad", null, -45, 0, -80);
			Heli(squad, -5);
			Truck(squad, "Truck2", 5, 0);
			squad.Add<NanjouReika>(n => n.terget = depot.transform);

			rules.Add<MissionObjectsArray>(a => { a.destructObjects = new[] { turret, tank }; a.protectObjects = new[] { depot }; });
		}

		static d_Materiel Materiel(GameObject parent, int hull = 30) => Obj("Materiel", parent).Add<d_Materiel>(d => d.maxhull = hull);

		static void Shooter(GameObject g, d_wep_Gun gun, aiB_Shoot.Button button, aiB_Shoot.Function function)
			=> g.Add<aiB_Shoot>(s => { s.gun = gun; s.usewep = true; s.button = button; s.function = function; s.layerMask = Mask(Default, Mechs); });

		// A vehicle's body: a kinematic Rigidbody, its box standing on the body's origin, the
		// buckstop that lets projectiles reach its materiel, and the materiel.
		GameObject Body(GameObject root, float y, Vector3 size)
		{
			GameObject b = Obj("Body", root, 0, y, 0);
			b.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			b.Add<BoxCollider>(c => { c.size = size; c.center = new Vector3(0, size.y / 2, 0); });
			b.Add<buckstop>();
			Materiel(b);
			Mesh(b, "Mesh", Mat(root.name));
			return b;
		}

		// aiB_Move's four bumpers: front left, front right, back left, back right. Setup needs all
		// four; the helicopter's and the battleship's have no trigger, so they never report.
		static Transform Bumpers(GameObject body, bool sensing)
		{
			GameObject dirs = Obj("CheckDirs", body);
			for (int i = 0; i < 4; i++)
			{
				GameObject s = Obj("Bumper" + (i + 1), dirs, i % 2 == 0 ? -2 : 2, 1, i < 2 ? 4 : -4).Layer(IgnoreRaycast);
				s.Add<ai_bumbercheck>();
				if (sensing) s.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 0.8f; });
			}
			return dirs.transform;
		}

		// c_Turret with its aiB_Aim on the same object (its DamageDealer) and its aiB_Shoot.
		GameObject Turret(GameObject parent, string name, float x, float y, float z, float ringY)
		{
			GameObject t = Obj(name, parent, x, y, z);
			Materiel(t);
			GameObject ring = Obj("Ring", t, 0, ringY, 0), pitch = Obj("Pitch", ring);
			d_wep_Gun gun = Gun(pitch, "MG", 0, 0, 0.5f, bullet, null, true, 20, 99, 0.2f, 3, false);
			t.Add<aiB_Aim>(a => a.faction = Enemy);
			t.Add<c_Turret>(c => { c.mainrot = ring.transform; c.subrot = pitch.transform; c.camMount = pitch.transform; c.primaweps = new[] { gun }; c.explosion = explosion; });
			Shooter(t, gun, aiB_Shoot.Button.rb, aiB_Shoot.Function.burst);
			return t;
		}

		// ai_Tank over c_Tank; the tank's aiB_Shoots pull the triggers that ai_Tank leaves alone.
		// ai_Tank measures ranges from its own object, which stays where the tank started.
		GameObject Tank(float x, float z, float targetZ)
		{
			GameObject root = Obj("Tank", null, x, 0, z), target = Obj("MoveTarget", root, 0, 0, targetZ - z);
			GameObject body = Body(root, 0, new Vector3(4, 3, 6)).Turn(0, 180, 0);
			GameObject ring = Obj("Ring", body, 0, 3.6f, 0).Turn(0, 40, 0), barrel = Obj("Barrel", ring);
			d_wep_Gun cannon = Gun(barrel, "Cannon", 0, 0, 1.5f, cannonShell, null, false, 1, 99, 4, 10, false);
			d_wep_Gun mg = Gun(barrel, "MG", 0.8f, 0, 1, bullet, null, true, 30, 99, 0.2f, 3, false);
			body.Add<c_Tank>(c => { c.mainrot = ring.transform; c.subrot = barrel.transform; c.camMount = barrel.transform; c.turretRotSpeed = 60; c.minRot = 20; c.maxRot = -20; c.explosion = explosion; });
			root.Add<ai_Tank>(a => { a.faction = Enemy; a.baseObject = body.transform; a.moveTarget = target.transform; a.rotationObject = barrel.transform; a.shouldmove = a.shouldattack = true; a.seekrange = 80; });
			Shooter(root, cannon, aiB_Shoot.Button.rb, aiB_Shoot.Function.burst);
			Shooter(root, mg, aiB_Shoot.Button.lb, aiB_Shoot.Function.burst);
			return root;
		}

		// The modular AI: aiB_Aim (the DamageDealer), aiB_Move and the shooters above c_Truck, the
		// detector on the body so that it scans where the truck is.
		GameObject Truck(GameObject parent, string name, float x, float z)
		{
			GameObject root = Obj(name, parent, x, 0, z), target = Obj("MoveTarget", root, 0, 0, 10);
			GameObject body = Body(root, 0, new Vector3(3, 2.5f, 6));
			GameObject ring = Obj("Ring", body, 0, 3.2f, -1), pitch = Obj("Pitch", ring);
			d_wep_Gun rk1 = Gun(pitch, "Rockets1", -0.6f, 0, 1.5f, rocket, null, false, 1, 99, 3, 8, false);
			d_wep_Gun rk2 = Gun(pitch, "Rockets2", 0.6f, 0, 1.5f, rocket, null, false, 1, 99, 3, 8, false);
			body.Add<c_Truck>(c => { c.mainrot = ring.transform; c.subrot = pitch.transform; c.camMount = pitch.transform; c.turretRotSpeed = 90; c.minRot = 20; c.maxRot = -40; c.explosion = explosion; });
			body.Add<aiB_Detect>(d => d.layerMask = Mask(Mechs));
			root.Add<aiB_Aim>(a => a.faction = Enemy);
			root.Add<aiB_Move>(m => { m.shouldmove = true; m.moveTarget = target.transform; m.checkdirs = Bumpers(body, true); });
			Shooter(root, rk1, aiB_Shoot.Button.rb, aiB_Shoot.Function.burst);
			Shooter(root, rk2, aiB_Shoot.Button.rb, aiB_Shoot.Function.onSlowOrClose);
			return root;
		}

		// ai_Heli (an aiB_Move) over c_Heli, with the modular aimer, detector and shooters.
		void Heli(GameObject parent, float x)
		{
			GameObject root = Obj("Heli", parent, x, 0, 0), target = Obj("MoveTarget", root);
			GameObject body = Body(root, 15, new Vector3(3, 2, 3));
			GameObject rotor = Mesh(body, "Rotor", Mat("Rotor"), 0, 2.5f, 0), pitch = Obj("Pitch", body, 0, -0.6f, 0);
			var guns = new d_wep_Gun[4];
			for (int i = 0; i < 4; i++)
				guns[i] = i < 2 ? Gun(pitch, i == 0 ? "MGL" : "MGR", i == 0 ? -0.6f : 0.6f, 0, 1, bullet, null, true, 30, 99, 0.5f, 3, false)
					: Gun(pitch, i == 2 ? "RocketsL" : "RocketsR", i == 2 ? -1.2f : 1.2f, 0, 0, rocket, null, false, 1, 99, 3, 8, false);
			// c_Heli turns its rotor rotrate / step degrees each physics step: 0.6 gives 30 degrees a step.
			body.Add<c_Heli>(c => { c.rotor = rotor.transform; c.subrot = pitch.transform; c.camMount = pitch.transform; c.explosion = explosion; c.rotrate = 0.6f; });
			body.Add<aiB_Detect>(d => { d.layerMask = Mask(Mechs); d.scanrange = 80; });
			root.Add<aiB_Aim>(a => a.faction = Enemy);
			root.Add<ai_Heli>(h => { h.shouldmove = true; h.moveTarget = target.transform; h.intentheight = 15; h.checkdirs = Bumpers(body, false); });
			Shooter(root, guns[0], aiB_Shoot.Button.lb, aiB_Shoot.Function.burst);
			Shooter(root, guns[2], aiB_Shoot.Button.rb, aiB_Shoot.Function.onSlowOrClose);
		}

		// c_Battleship heading +x: its hull materiel first, tandem engines at the stern, two turrets
		// with their aimers on deck and the radar on its mast, driven ahead by aiB_Move.
		void Battleship(float x, float z)
		{
			GameObject s = Obj("Battleship", null, x, 0, z).Turn(0, 90, 0), heading = Obj("Heading", s, 0, 0, 200);
			Materiel(s, 100).rocketstokill = 2;
			s.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			s.Add<BoxCollider>(c => { c.size = new Vector3(30, 5, 8); c.center = new Vector3(0, 2.5f, 0); });
			s.Add<buckstop>();
			Mesh(s, "Mesh", Mat("Battleship"));
			for (int i = 0; i < 2; i++)
			{
				GameObject engine = Obj("Engine" + (i + 1), s, 0, 1, i == 0 ? -18 : -16), smoke = Obj("Smoke" + (i + 1), s, 0, 5, -16);
				engine.Add<BoxCollider>(c => { c.size = new Vector3(2, 3, 3); c.center = new Vector3(0, 1.5f, 0); });
				engine.Add<buckstop>();
				engine.Add<d_Materiel>(d => { d.maxhull = 15; d.subobj = true; d.subObjectType = d_Materiel.SubObjectType.engine; d.rootObj = engine; d.smokin = smoke; });
				smoke.Add<ParticleSystem>();
			}
			Turret(s, "TurretA", 0, 5, -12, 1);
			Turret(s, "TurretB", 0, 5, -8, 1.5f);
			GameObject mast = Obj("Mast", s, 0, 5, 4), dish = Obj("Dish", mast, 0, 4, 0);
			dish.Add<aiB_Detect>(d => { d.layerMask = Mask(Mechs); d.scanrange = 70; });
			s.Add<aiB_Aim>(a => a.faction = Enemy);
			s.Add<aiB_Move>(m => { m.shouldmove = true; m.moveTarget = heading.transform; m.checkdirs = Bumpers(s, false); });
			s.Add<c_Battleship>(c => { c.mainrot = mast.transform; c.subrot = dish.transform; c.camMount = dish.transform; c.turretRotSpeed = 30; c.explosion = explosion; c.explosionduration = 3; c.explosdelay = 0.5f; });
		}
	}
}
