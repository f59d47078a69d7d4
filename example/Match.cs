// The match that FreeForAll, RootScene and Mission share, built from the game's classes: the
// prefabs (kept under an inactive holder, as assets outside the scene), the arena, the player
// template origPlayerController and the game manager with its rules, spawn spots and canvas.
using System.Reflection;
using Assets.MultiAudioListener;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	partial class Match
	{
		/// <summary>
		/// The objects the scenes reach after construction; each is set by one of the constructor's
		/// steps, and the prefab fields all sit under the inactive prefabs holder.
		/// </summary>
		public GameObject prefabs, arena, player, manager, rules, spawner, canvas;
		public GameObject impact, explosion, bullet, cannonShell, rocket, casing, smallArmor, largeArmor, fuelCan, logRow;

		/// <summary>
		/// Each call makes a new material, so every gun gets its own "Gunmetal" and two schemes
		/// never share one.
		/// </summary>
		static Material Mat(string name) => new Material(name);
		/// <summary>
		/// Static, so one clip serves every boon that Boon builds, in any match.
		/// </summary>
		static readonly AudioClip pickup = new AudioClip("pickup");

		public Match(GameObject parent)
		{
			// Must run first: the player template reads bullet, cannonShell, rocket, casing,
			// explosion and the three boons, and Projectile reads prefabs and impact.
			Prefabs(parent);
			Arena(parent);
			player = PlayerTemplate(parent);
			// Needs player already built, since the game manager's origPlayerController is set
			// from it.
			Manager(parent);
			// Last, because it uses the canvas made by Manager, the arena and the player
			// template's children.
			Extras();
		}

		void Prefabs(GameObject parent)
		{
			// Switching off only the holder leaves every prefab beneath it inactive in the
			// hierarchy, while each prefab's own active flag stays on.
			prefabs = Obj("Prefabs", parent).Off();
			impact = Obj("Impact", prefabs);
			impact.Add<ParticleSystem>();
			explosion = Obj("MechExplosion", prefabs);
			explosion.Add<ParticleSystem>();
			explosion.Add<MultiAudioSource>(a => a.AudioClip = new AudioClip("explosion"));
			// Speed, then scale: the bullet is the fastest and smallest of the three.
			bullet = Projectile("Bullet", d_antiMateriel.projType.bullet, 100, 0.2f);
			cannonShell = Projectile("CannonShell", d_antiMateriel.projType.cannon, 60, 0.4f);
			rocket = Projectile("Rocket", d_antiMateriel.projType.rocket, 40, 0.3f);
			// The casing's Rigidbody is what a gun takes as its Shell. It stays on the projectile
			// layer, which projectile masks skip.
			casing = Obj("Casing", prefabs).Scale(0.1f).Layer(Projectiles);
			casing.Add<Rigidbody>();
			casing.Add<BoxCollider>();
			smallArmor = Boon(prefabs, "SmallArmor", global::Boon.BoonType.armor, 25);
			largeArmor = Boon(prefabs, "LargeArmor", global::Boon.BoonType.armor, 50);
			fuelCan = Boon(prefabs, "FuelCan", global::Boon.BoonType.fuel, 50);
			logRow = Obj("LogRow", prefabs);
			logRow.Add<Image>();
			// One label per column, made in this order under the row: Time, Dealer, Damage and
			// Target.
			foreach (string column in new[] { "Time", "Dealer", "Damage", "Target" }) Label(logRow, column);
		}

		public GameObject Projectile(string name, d_antiMateriel.projType type, float speed, float scale)
		{
			GameObject g = Obj(name, prefabs).Scale(scale).Layer(Projectiles);
			// Kinematic and without gravity, so physics neither pulls nor pushes the projectile.
			g.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			// The capsule is a trigger, and its height of 1 is before the object's scale, e.g. 0.2
			// high for a bullet.
			g.Add<CapsuleCollider>(c => { c.isTrigger = true; c.height = 1; });
			g.Add<d_antiMateriel>(a => a.type = type);
			// The mask hits every layer except 2 and 14: Mask gives 4 + 16384 = 16388, and its
			// complement keeps Default and Mechs set. Each projectile lasts 2 and spawns impact.
			g.Add<RaycastProjectile>(r => { r.projspeed = speed; r.projdura = 2; r.explsn = impact; r.layermask = ~Mask(IgnoreRaycast, Projectiles); });
			return g;
		}

		/// <summary>
		/// Static, so the mission code can place boons as well as the arena. The IgnoreRaycast
		/// layer keeps projectile masks from hitting them.
		/// </summary>
		public static GameObject Boon(GameObject parent, string name, Boon.BoonType type, int val, float x = 0, float y = 0, float z = 0)
		{
			GameObject g = Obj(name, parent, x, y, z).Layer(IgnoreRaycast);
			// A trigger sphere of radius 1 is the pick-up zone.
			g.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 1; });
			g.Add<Boon>(b => { b.oftype = type; b.val = val; });
			g.Add<MultiAudioSource>(a => a.AudioClip = pickup);
			g.Add<soundOnContact>();
			g.Add<Rotator>();
			// The material takes the boon's name, e.g. "FuelCan".
			Mesh(g, "Mesh", Mat(name));
			return g;
		}

		void Arena(GameObject parent)
		{
			arena = Obj("Arena", parent);
			// A 1-high box centred at y -0.5 puts the ground's top at y 0, spanning x and z from
			// -100 to 100.
			Obj("Ground", arena, 0, -0.5f, 0).Add<BoxCollider>(b => b.size = new Vector3(200, 1, 200));
			// The ammo boon carries a value of 1, where armour and fuel carry amounts.
			Boon(arena, "AmmoCrate", global::Boon.BoonType.ammo, 1, 10, 1, -10);
			Boon(arena, "ArmorPack", global::Boon.BoonType.armor, 25, -10, 1, -10);
			Boon(arena, "FuelDrum", global::Boon.BoonType.fuel, 25, 10, 1, 10);
			// Centred at y 1 with a size of (8, 4, 8), the trigger spans x -34..-26, y -1..3 and z
			// 26..34.
			GameObject kill = Obj("KillField", arena, -30, 1, 30).Layer(IgnoreRaycast);
			kill.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(8, 4, 8); });
			kill.Add<killField>();
		}

		GameObject PlayerTemplate(GameObject parent)
		{
			GameObject root = Obj("Player", parent);
			root.Add<p_playerController>();

			// Cameras and HUD
			GameObject ui = Obj("UIandCam", root);
			GameObject camArray = Obj("CamArray", ui);
			// Kept, because the HUD canvas renders through this camera.
			Camera mainCam = Obj("MainCam", camArray).Add<Camera>();
			Obj("CockpitCam", camArray).Add<Camera>();
			// 60 units up and turned 90 degrees about x, so it looks straight down on the mech.
			Camera mapCam = Obj("MapCam", ui, 0, 60, 0).Turn(90, 0, 0).Add<Camera>();
			GameObject hud = Obj("HUD", ui);
			hud.Add<Canvas>(c => { c.renderMode = RenderMode.ScreenSpaceCamera; c.worldCamera = mainCam; });
			// A match of 0.5 weighs width and height equally against 1920x1080.
			hud.Add<CameraCanvasScaler>(s => { s.referenceResolution = new Vector2(1920, 1080); s.matchWidthOrHeight = 0.5f; });
			Text score = Label(hud, "Score"), hull = Label(hud, "Hull"), objective = Label(hud, "Objective");
			GameObject panel = Obj("CockpitCanvas", hud);
			Text speed = Label(panel, "Speed"), dashCount = Label(panel, "DashCount"), weapon = Label(panel, "Weapon"), fuel = Label(panel, "Fuel");
			Toggle dash = Obj("Dash", panel).Add<Toggle>(), chambered = Obj("Chambered", panel).Add<Toggle>();
			RawImage minimap = Obj("Minimap", panel).Add<RawImage>();
			GameObject reticle = Obj("Reticle", hud);
			reticle.Add<Image>();
			// The holder and each Dmg image start off.
			GameObject damage = Obj("Damage", hud).Off();
			GameObject[] dmg = new GameObject[3];
			// Dmg1..Dmg3 sit at indices 0..2 and go to dmg1..dmg3 below.
			for (int i = 0; i < 3; i++) { dmg[i] = Obj("Dmg" + (i + 1), damage).Off(); dmg[i].Add<Image>(); }
			GameObject cockpit = Obj("Cockpit", hud).Off();
			GameObject cockpitGraphic = Obj("CockpitGraphic", cockpit), broken = Obj("CockpitBroken", cockpit).Off();
			cockpitGraphic.Add<Image>();
			broken.Add<Image>();

			// The mech
			GameObject mech = Obj("Mech", root).Layer(Mechs);
			mech.Add<Rigidbody>();
			// The body's collider sits on a child that onDestruct hides, so a wreck has none.
			GameObject hitBox = Obj("Capsule", mech).Layer(Mechs);
			// The centre is at 1.5, with a radius of 1.5 and a height of 3. Since the height is
			// twice the radius, the capsule is a sphere spanning y 0..3.
			CapsuleCollider capsule = hitBox.Add<CapsuleCollider>(c => { c.center = new Vector3(0, 1.5f, 0); c.radius = 1.5f; c.height = 3; });
			mech.Add<buckstop>();
			Obj("Materiel", mech, 0, 1.5f, 0).Add<d_Materiel>();
			// On layer 9, the map base, 5 units above the mech.
			GameObject mapIcon = Obj("MapIcon", mech, 0, 5, 0).Layer(MapBase);
			mapIcon.Add<MeshRenderer>();

			Material baseMat = Mat("MechBase"), trimMat = Mat("MechTrim"), jointMat = Mat("MechJoint"), armorMat = Mat("MechArmor");
			GameObject legs = Obj("Legs", mech);
			Animator legAnimator = legs.Add<Animator>();
			// Turned 90 degrees about x, the ground point's forward faces down.
			GameObject groundPoint = Obj("GroundPoint", legs, 0, 0.5f, 0).Turn(90, 0, 0), slopeCube = Obj("SlopeCube", legs);
			GameObject hips = Obj("Hips", legs, 0, 1, 0), body = Obj("Body", hips);
			Mesh(hips, "LegL", jointMat, -0.5f, -0.5f, 0);
			Mesh(hips, "LegR", jointMat, 0.5f, -0.5f, 0);
			// The mask holds only layer 0, so m_Mech's checks see ground and scenery, not mechs or
			// projectiles.
			legs.Add<m_Mech>(m => { m.cc = capsule; m.point = groundPoint.transform; m.cube = slopeCube.transform; m.mask = Mask(Default); });

			// The drone pivot is 2 up; the drone view sits 6 behind it and 0.5 above.
			GameObject dronePitch = Obj("DronePitch", mech, 0, 2, 0), droneLoc = Obj("DroneLoc", dronePitch, 0, 0.5f, -6);
			GameObject camMount = Obj("CamMount", droneLoc), aimLoc = Obj("AimLoc", camMount);
			// The dead view: SwitchView hangs the camera mount, where it is, on this turning pivot.
			GameObject deadRot = Obj("DeadRot", mech, 0, 2, 0);
			deadRot.Add<Rotator>(r => r.rotation = new Vector3(0, 20, 0));
			GameObject torso = Obj("Torso", mech, 0, 1.5f, 0);
			torso.Add<LegAnimController>(l => { l.leganimator = legAnimator; l.hips = hips.transform; l.Body = body.transform; });
			GameObject cockpitPitch = Obj("CockpitPitch", torso, 0, 0.5f, 0.8f), cockpitLoc = Obj("CockpitLoc", cockpitPitch);

			// The body that breaks into a ragdoll, with the blade arm
			GameObject frame = Obj("Frame", torso);
			// Each part starts kinematic with its collider off. The same frame is handed to c_Mech
			// as ragdollRoot.
			foreach (var (part, mat) in new[] { ("Hull", baseMat), ("Plating", armorMat), ("Trim", trimMat), ("Joints", jointMat) })
			{
				GameObject p = Mesh(frame, part, mat);
				p.Add<Rigidbody>(r => r.isKinematic = true);
				p.Add<BoxCollider>(b => { b.size = new Vector3(1.6f, 1.2f, 1.4f); b.enabled = false; });
			}
			// The two overhull plates sit 0.7 above and 0.7 below the frame's centre.
			GameObject[] plates = { Mesh(frame, "Overhull1", armorMat, 0, 0.7f, 0), Mesh(frame, "Overhull2", armorMat, 0, -0.7f, 0) };
			GameObject arm = Mesh(frame, "ArmR", jointMat, 1.6f, 0, 0);
			Animator armAnimator = arm.Add<Animator>();
			arm.Add<EventCaller>();
			// The blade arm's clips call EventCaller: drawing readies the blade, slashing heats it.
			armAnimator.AddEvent("Draw", true, 0, "BladeReadying");
			armAnimator.AddEvent("Draw", true, 0.3f, "AttachBlade", "BladeWarm", "BladeReadied");
			armAnimator.AddEvent("Draw", false, 0, "BladeCold");
			armAnimator.AddEvent("Draw", false, 0.3f, "DettachBlade");
			armAnimator.AddEvent("Slash", true, 0, "BladeHot");
			armAnimator.AddEvent("Slash", false, 0, "BladeWarm");
			GameObject hand = Obj("Hand", arm, 0, 0, 1).Turn(0, -90, 0);

			// Weapons
			GameObject weapons = Obj("Weapons", torso);
			GameObject fcsTarget = Obj("FcsTarget", weapons);
			// MG on the right (x 1): full auto, 30 rounds, 3 magazines, rechambering 0.1, remag 3,
			// looping sound. The cannon is on the left (x -1).
			d_wep_Gun mg = Gun(weapons, "MG", 1, 0, 0.5f, bullet, casing, true, 30, 3, 0.1f, 3, true);
			d_wep_Gun cannon = Gun(weapons, "Cannon", -1, 0, 0.5f, cannonShell, casing, false, 5, 2, 1, 4, false);
			// Rockets pass no casing, so Gun leaves their Shell null.
			d_wep_Gun rockets = Gun(weapons, "Rockets", 0, 1, 0.3f, rocket, null, false, 4, 2, 0.5f, 5, false);
			GameObject holster = Obj("Holster", torso, 0, 0.5f, -1.2f), bladeMesh = Obj("BladeMesh", holster);
			// Only the cold blade starts visible; warm and hot start off.
			GameObject cold = Mesh(bladeMesh, "Cold", Mat("BladeCold")), warm = Mesh(bladeMesh, "Warm", Mat("BladeWarm")).Off(), hot = Mesh(bladeMesh, "Hot", Mat("BladeHot")).Off();
			// A child of hot, the knife edge is inactive until the hot mesh is switched on.
			GameObject edge = Obj("Edge", hot, 0, 0, 1).Layer(Projectiles);
			edge.Add<BoxCollider>(b => { b.isTrigger = true; b.size = new Vector3(0.3f, 0.3f, 2); });
			edge.Add<d_antiMateriel>(a => a.type = d_antiMateriel.projType.knife);
			GameObject bladeIcon = Obj("BladeIcon", mech).Layer(MapBase).Off();
			d_wep_Blade blade = Obj("Blade", weapons).Add<d_wep_Blade>(b =>
			{
				b.wepName = "Blade"; b.anim = armAnimator; b.shoulderRot = arm.transform; b.hand = hand.transform; b.holster = holster.transform;
				b.blade = bladeMesh.transform; b.cold = cold; b.warm = warm; b.hot = hot; b.blademapobj = bladeIcon;
			});
			weapons.Add<MultiAudioSource>(a => a.AudioClip = new AudioClip("switch"));
			// The weapon order, MG, cannon, rockets and blade, fixes the indices 0..3.
			weapons.Add<WeaponSelector>(w => { w.wep = new Weapon[] { mg, cannon, rockets, blade }; w.aimLoc = aimLoc.transform; w.fcsTarget = fcsTarget.transform; });

			// Paint schemes: the base one on the holder, two more beneath it
			GameObject schemes = Obj("Schemes", mech);
			// The base scheme sits on the holder itself and uses the same four materials the
			// frame's meshes got.
			TriColorSchemas baseScheme = Scheme(schemes, baseMat, trimMat, jointMat, armorMat);
			foreach (string alt in new[] { "Red", "Blue" })
				Scheme(Obj(alt, schemes), Mat(alt + "Base"), Mat(alt + "Trim"), Mat(alt + "Joint"), Mat(alt + "Armor"));
			ColorSchemes cs = schemes.Add<ColorSchemes>(c => { c.basescheme = baseScheme; c.meshRoot = frame.transform; });
			// Runs the non-public GetMeshRenderers by reflection. It must follow the Add above,
			// whose setter has already given meshRoot.
			typeof(ColorSchemes).GetMethod("GetMeshRenderers", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cs, null);

			mech.Add<c_Mech>(c =>
			{
				c.overhullplates = plates; c.camMount = camMount.transform;
				c.rotObjdrone = dronePitch.transform; c.droneloc = droneLoc.transform;
				c.rotObjcockpit = cockpitPitch.transform; c.cockpitloc = cockpitLoc.transform; c.deadrotObj = deadRot.transform;
				// The boons are the prefabs. onDestruct names the hit box, the hips and the
				// weapons.
				c.deathsplosion = explosion; c.ragdollRoot = frame; c.boons = new[] { smallArmor, largeArmor, fuelCan }; c.onDestruct = new[] { hitBox, hips, weapons };
			});

			ui.Add<p_UIandCam>(u =>
			{
				u.camarrayT = camArray.transform; u.reticle = reticle; u.cockpitCanvas = panel; u.cockpitGraphic = cockpitGraphic; u.cockpitGraphicBroken = broken;
				u.dmg1 = dmg[0]; u.dmg2 = dmg[1]; u.dmg3 = dmg[2]; u.currspeedText = speed; u.dashtoggle = dash; u.dashcount = dashCount;
				u.scoreText = score; u.ObjectiveText = objective; u.hullText = hull; u.chambered = chambered; u.weptext = weapon; u.fuelText = fuel;
				// Four render textures, one per minimap.
				u.minimaps = new[] { new RenderTexture("Minimap1"), new RenderTexture("Minimap2"), new RenderTexture("Minimap3"), new RenderTexture("Minimap4") };
				u.minimapimage = minimap; u.uavcam = mapCam; u.mymapicon = mapIcon;
			});
			return root;
		}

		static TriColorSchemas Scheme(GameObject g, Material b, Material t, Material j, Material a)
			=> g.Add<TriColorSchemas>(s => { s.basecolor = b; s.trimcolor = t; s.jointcolor = j; s.armorcolor = a; });

		/// <summary>
		/// The arguments map in order to fire mode, magazine size and count, rechambering and remag
		/// rates, and sound looping.
		/// </summary>
		static d_wep_Gun Gun(GameObject parent, string name, float x, float y, float z, GameObject projectile, GameObject casing,
			bool fullAuto, int magsize, int magcount, float rechamber, float remag, bool loop)
		{
			GameObject g = Mesh(parent, name, Mat("Gunmetal"), x, y, z);
			// Casings leave on the outer side, clear of the mech's own collider.
			float side = x < 0 ? -1 : 1;
			// The muzzle is 1.2 ahead. The cannon at x -1 gets side -1: its port sits at x -0.7,
			// turned +60 about z. A gun at x 0 counts as the right side.
			GameObject muzzle = Obj("Muzzle", g, 0, 0, 1.2f), port = Obj("EjectPort", g, 0.7f * side, 0.1f, 0).Turn(0, 0, -60 * side);
			GameObject flash = Mesh(muzzle, "Flash", Mat("Flash"));
			// The clip is named after the gun plus "Fire", e.g. "MGFire".
			g.Add<MultiAudioSource>(a => { a.AudioClip = new AudioClip(name + "Fire"); a.Loop = loop; });
			return g.Add<d_wep_Gun>(w =>
			{
				// Takes the prefab's Rigidbody; every prefab from Projectile has one.
				w.wepName = name; w.Spawn = muzzle.transform; w.projectile = projectile.GetComponent<Rigidbody>();
				w.Shell = casing == null ? null : casing.GetComponent<Rigidbody>(); w.ejectPort = port.transform;
				w.fullAuto = fullAuto; w.magsize = magsize; w.magcount = magcount; w.rechamberingRate = rechamber; w.remagRate = remag; w.muzzleFlash = flash;
			});
		}

		void Manager(GameObject parent)
		{
			manager = Obj("GameManager", parent);
			rules = Obj("Rules", manager);
			spawner = Obj("SpawnManager", manager);
			var spots = new Transform[4];
			var center = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				// Angles 0, 90, 180 and 270. For i 1: sin 1 and cos 0 put Spot2 at (-20, 0, 0),
				// turned 90 to face +x, toward the centre. For i 0: (0, 0, -20), facing +z.
				float angle = i * 90, rad = angle * Mathf.PI / 180;
				spots[i] = Obj("Spot" + (i + 1), spawner, -20 * (float)System.Math.Sin(rad), 0, -20 * (float)System.Math.Cos(rad)).Turn(0, angle, 0).transform;
				// The easy spots keep the same headings on a radius of 6.
				center[i] = Obj("Center" + (i + 1), spawner, -6 * (float)System.Math.Sin(rad), 0, -6 * (float)System.Math.Cos(rad)).Turn(0, angle, 0).transform;
			}

			canvas = Obj("Canvas", manager);
			canvas.Add<Canvas>();
			canvas.Add<CameraCanvasScaler>(s => s.referenceResolution = new Vector2(1920, 1080));
			GameObject tuning = Obj("Tuning", canvas);
			Text damage = Label(tuning, "DamageMod"), speed = Label(tuning, "SpeedMod"), fuel = Label(tuning, "FuelUse");
			Text baseHull = Label(tuning, "BaseHull", "BaseHullMod set to x1"), overHull = Label(tuning, "OverHull");
			Text melee = Label(tuning, "MeleeInstakill", "Normal Melee"), players = Label(tuning, "PlayerCount"), centerSpawn = Label(tuning, "CenterSpawn");
			GameObject pause = Obj("PausePanel", canvas);
			pause.Add<Image>();
			Label(pause, "Title", "Paused");
			GameObject log = Obj("BattleLog", canvas);
			Scrollbar scroll = Obj("Scrollbar", log).Add<Scrollbar>();
			GameObject content = Obj("Content", log);

			spawner.Add<g_spawnManager>(s => { s.centerspawnText = centerSpawn; s.spawnspots = spots; s.easyspawnspots = center; });
			manager.Add<g_GameManager>(g =>
			{
				// The pause panel is the manager's UI, and the player template is what it copies.
				g.gamemanagerUI = pause; g.origPlayerController = player;
				g.damagemodText = damage; g.speedvalText = speed; g.fueluseText = fuel; g.basehulltext = baseHull; g.overhullText = overHull;
				// The log row prefab is the battle log's record object, and content is where rows
				// go.
				g.meleeinstakillText = melee; g.playerscountText = players; g.scrollball = scroll; g.scrollviewcontent = content.transform; g.damagerecordObj = logRow;
			});
		}
	}
}
