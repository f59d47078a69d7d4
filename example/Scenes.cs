// The scenes, each a method that builds it from the game's classes; the example and the tests
// register them by name.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	public static class Scenes
	{
		public static void Register()
		{
			SceneManager.Register("RootScene", RootScene);
			SceneManager.Register("FreeForAll", FreeForAll);
			SceneManager.Register("Mission", Match.Mission);
			SceneManager.Register("Sandbox", Sandbox.Scene);
		}

		public static void FreeForAll()
		{
			Match match = new Match(null);
			match.rules.Add<r_FreeForAll>();
		}

		// The menu, with the FreeForAll match waiting inactive as actualgame.
		public static void RootScene()
		{
			GameObject game = Obj("ActualGame");
			new Match(game).rules.Add<r_FreeForAll>();
			game.SetActive(false);
			GameObject menu = Obj("Menu");
			GameObject panel = Obj("SliderPanel", menu);
			Label(panel, "Loading", "Loading...");
			Slider slider = Obj("Slider", panel).Add<Slider>();
			menu.Add<g_GUIroot>(g =>
			{
				g.buttonText = new[] { "Free For All", "Mission", "Sandbox" };
				g.sceneName = new[] { "FreeForAll", "Mission", "Sandbox" };
				g.buttonHeight = new[] { 0, 60, 120 };
				g.sliderpanel = panel; g.slider = slider; g.actualgame = game;
			});
		}
	}
}
