// Sandbox: the scripts that no object of the match uses, each on what its callers imply: a free
// camera (MouseLook) and a drive camera (MovementCamera) sharing the screen, each with a
// camera-space canvas; on the drive camera a range scanner (SetPosByRaycast, mounted at Awake by
// SetParentTransform) and two guns aimed by c_FCS; a ball driven by Player carrying a bomb
// (Explosion, mounted at Start); two falling crates, one of them under FixedGravity; a wall.
using Assets.MultiAudioListener;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	public static class Sandbox
	{
		public static void Scene()
		{
			Obj("Ground", null, 0, -0.5f, 0).Add<BoxCollider>(b => b.size = new Vector3(100, 1, 100));
			Obj("Wall", null, 0, 2, 20).Add<BoxCollider>(b => b.size = new Vector3(10, 4, 1));

			GameObject free = Obj("FreeCam", null, 0, 3, -10);
			free.Add<MouseLook>();
			View(free, "Lens", 0, CanvasScaler.ScreenMatchMode.Expand);

			GameObject drive = Obj("DriveCam", null, 0, 1, 0);
			drive.Add<MovementCamera>(m => { m.Left = KeyCode.LeftArrow; m.Right = KeyCode.RightArrow; m.Forward = KeyCode.UpArrow; m.Backward = KeyCode.DownArrow; });
			Camera view = View(drive, "View", 0.5f, CanvasScaler.ScreenMatchMode.Shrink);
			Obj("Shield", drive, 0, 0.5f, 1).Add<BoxCollider>();
			GameObject guns = Obj("Guns", drive, 0, 0.5f, 0), target = Obj("FcsTarget", drive);
			foreach (var (name, x) in new[] { ("GunL", -0.5f), ("GunR", 0.5f) })
			{
				GameObject gun = Mesh(guns, name, new Material("Gunmetal"), x);
				gun.Add<MultiAudioSource>(a => a.AudioClip = new AudioClip("GunFire"));
				gun.Add<d_wep_Gun>(w => { w.wepName = name; w.Spawn = Obj("Muzzle", gun, 0, 0, 1).transform; w.muzzleFlash = Obj("Flash", gun); });
			}
			Obj("FCS", guns).Add<c_FCS>(f => { f.aimLoc = view.transform; f.fcsTarget = target.transform; f.wepslookat = true; });
			GameObject scanner = Obj("Scanner", null, 0, 0.5f, 2);
			Obj("Dot", scanner);
			scanner.Add<SetParentTransform>(s => { s.parent = drive.transform; s.atStart = false; });
			scanner.Add<SetPosByRaycast>(s => s.range = 30);

			GameObject ball = Mesh(null, "Ball", new Material("Paint"), 5, 0.5f, 0);
			ball.Add<Rigidbody>();
			ball.Add<SphereCollider>();
			ball.Add<Player>();
			GameObject bomb = Obj("Bomb", null, 20, 0, 0);
			bomb.Add<Explosion>(e => { e.AudioSource = bomb.Add<MultiAudioSource>(a => a.AudioClip = new AudioClip("Boom")); e.Particles = bomb.Add<ParticleSystem>(); });
			bomb.Add<SetParentTransform>(s => { s.parent = ball.transform; s.resetTransform = true; });

			Crate("Crate", -5);
			Crate("HeavyCrate", -8).Add<FixedGravity>();
		}

		static GameObject Crate(string name, float x)
		{
			GameObject crate = Obj(name, null, x, 10, 5);
			crate.Add<Rigidbody>();
			crate.Add<BoxCollider>();
			return crate;
		}

		// A camera on its half of the screen, with a camera-space canvas scaled to it.
		static Camera View(GameObject parent, string name, float x, CanvasScaler.ScreenMatchMode mode)
		{
			Camera cam = Obj(name, parent, 0, 0.5f, -1).Add<Camera>(c => c.rect = new Rect(x, 0, 0.5f, 1));
			GameObject hud = Obj(name + "Hud", parent);
			hud.Add<Canvas>(c => { c.renderMode = RenderMode.ScreenSpaceCamera; c.worldCamera = cam; });
			hud.Add<CameraCanvasScaler>(s => { s.referenceResolution = new Vector2(1920, 1080); s.screenMatchMode = mode; });
			return cam;
		}
	}
}
