// The match's own extras: the FPS readout, the terrains and skyboxes with their names on the
// manager's canvas, each player's crosshair (the HUD's reticle) and the aim's jitter.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	partial class Match
	{
		void Extras()
		{
			Obj("FPS", canvas).Add<Text>().gameObject.Add<FPSDisplay>();
			GameObject terrains = Obj("Terrains", arena);
			Material[] skies = { Mat("Day"), Mat("Dusk"), Mat("Night") };
			RenderSettings.skybox = skies[0];
			terrains.Add<g_terrainManager>(t =>
			{
				t.terrains = new[] { Mesh(terrains, "Hills", Mat("Grass")), Mesh(terrains, "Dunes", Mat("Sand")).Off(), Mesh(terrains, "Snowfield", Mat("Snow")).Off() };
				t.skyboxes = skies;
				t.terrainText = Label(canvas, "Terrain", "Hills");
				t.skyboxText = Label(canvas, "Skybox", "Day");
			});

			GameObject hud = Child(player, "UIandCam/HUD"), reticle = Child(hud, "Reticle");
			reticle.Add<V_SMC_Handler>(v => v.crossHairs = new[] { new Sprite("Dot"), new Sprite("Cross"), new Sprite("Circle") });
			reticle.Add<V_Text>(v => v.crosshairNameText = Label(hud, "CrosshairName"));
			Child(player, "Mech/DronePitch/DroneLoc/CamMount/AimLoc").Add<innacurizer>(i => i.horiacc = i.vertacc = 0.5f);
		}

		static GameObject Child(GameObject g, string path)
		{
			foreach (string name in path.Split('/'))
				foreach (Transform t in g.transform)
					if (t.name == name) { g = t.gameObject; break; }
			return g;
		}
	}
}
