/*
 * Checks the match-level behaviour of the example: spawning, the main menu, launching players,
 * pausing, the tuning keys, the battle log, restarting and spawn spots. Each test builds a Game on
 * a named scene, which resets the engine first, and feeds it command strings. These are "wait n",
 * "click" on a menu button, "call" with an object, a method and its arguments, bare key names, and
 * pad inputs, which may be led by a step count. Results are read from the printed output, from
 * objects found by path, and from g_GameManager.gm.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Assets.MultiAudioListener;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Program.Tests.Game;

namespace Program.Tests
{
	public class MatchTests
	{
		/// <summary>
		/// FreeForAll holds four controllers bound to pads 1 to 4, and each one stands on a spawn
		/// spot. Positions are compared by their ToString text, so tiny float differences below the
		/// printed precision do not matter. At load the tuning panel prints its defaults, including
		/// a player count of 2.
		/// </summary>
		[Fact]
		public void MatchStartsWithFourPlayersOnFourSpots()
		{
			var game = new Game("FreeForAll").Do("wait 1");
			var players = g_GameManager.gm.playerControllers;
			Assert.Equal(new[] { "Player1", "Player2", "Player3", "Player4" }, players.Select(p => p.ddName));
			Assert.Equal(new[] { 1, 2, 3, 4 }, players.Select(p => (int)p.ctrl));
			var spots = g_GameManager.gm.spawnmanager.spawnspots.Select(s => s.position.ToString()).ToList();
			var at = players.Select(p => p.transform.position.ToString()).ToList();
			Assert.All(at, p => Assert.Contains(p, spots));
			// A distinct count of four rules out two players sharing one spot.
			Assert.Equal(4, at.Distinct().Count());
			foreach (string line in new[] { "DamageMod: Damage Level set to x1", "SpeedMod: Speed Limit set to x1", "FuelUse: Fuel Use Disabled",
				"OverHull: OverHull Capacity set to +0", "PlayerCount: Players set at 2", "CenterSpawn: Spawn in Outskirts" })
				Assert.Contains("GameManager/Canvas/Tuning/" + line, game.Out);
			Assert.False(Obj("PausePanel").activeSelf);
			Assert.Equal(0, Obj("Content").transform.childCount);
			Assert.Equal(0, Engine.errors);
		}

		[Fact]
		public void MenuButtonShowsLoadingThenLoadsTheScene()
		{
			// Clicking Free For All sets the loading slider to 0.25 at once, before the new scene
			// has arrived.
			var game = new Game("RootScene").Do("wait 1", "click Free For All", "wait 1");
			Assert.Equal(0.25f, Get<Slider>("Menu/SliderPanel/Slider").value);
			string o = game.Do("wait 5").Out;
			Assert.Contains("buttons: Free For All", o);
			int loading = o.IndexOf("Menu/SliderPanel/Loading: Loading...");
			// With 0 as the lower bound, this also fails when the Loading line is missing, because
			// IndexOf then returns -1. The upper bound requires the Loading text to come before
			// the new scene's first tuning line.
			Assert.InRange(loading, 0, o.IndexOf("GameManager/Canvas/Tuning/DamageMod: Damage Level set to x1"));
			Assert.Equal("FreeForAll", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void LaunchPlayersStartsTheMatchAndHidesTheMenu()
		{
			// Five players overrun the screen layouts: logged, and the run goes on.
			var game = new Game("RootScene").Do("wait 1", "call Menu LaunchPlayers 5", "call Menu LaunchPlayers 3");
			Assert.Contains("[exception] IndexOutOfRangeException", game.Out);
			// The count of 3 still takes effect after the failed call with 5. Its line is printed
			// under the ActualGame root.
			Assert.Contains("ActualGame/GameManager/Canvas/Tuning/PlayerCount: Players set at 3", game.Out);
			// The output must end with the cleared button list, so nothing is printed after the
			// menu is emptied.
			Assert.EndsWith("buttons: (none)\n", game.Out);
			Assert.Equal(3, g_GameManager.gm.playerControllers.Count(p => p.gameObject.activeSelf));
		}

		[Fact]
		public void FreeForAllMakesEachPlayerItsOwnFaction()
		{
			new Game("FreeForAll").Do("wait 1");
			Assert.All(g_GameManager.gm.playerControllers, p => Assert.Equal(p.ddName, p.faction));
			// Only two players are active, matching the default player count of 2 printed at load.
			Assert.Equal(2, g_GameManager.gm.playerControllers.Count(p => p.gameObject.activeSelf));
		}

		[Fact]
		public void PauseStopsTimeAndTheGunLoop()
		{
			// Player 1 fires for ten steps, then Escape pauses while the bumper is still held. The
			// gun's looping audio must stop at that point.
			var game = new Game("FreeForAll").Do("wait 1", "10 pad1.RightBumper", "Escape pad1.RightBumper");
			var loop = Get<MultiAudioSource>("Player/Mech/Torso/Weapons/MG");
			Vector3 at = Obj("Player/Mech").transform.position;
			Assert.Contains("GameManager/Canvas/PausePanel/Title: Paused", game.Out);
			Assert.False(loop.IsPlaying);
			// Clearing first limits the DoesNotContain check to output made while paused. Twenty
			// steps of full stick and fire must neither move the mech nor print a Weapon line.
			game.Clear().Do("20 pad1.LeftStickY=1 pad1.RightBumper");
			Assert.Equal(at, Obj("Player/Mech").transform.position);
			Assert.DoesNotContain("Weapon", game.Out);
			// B on pad 1 resumes, and the still-held bumper restarts the loop. Start on pad 2 then
			// pauses again, so a second pad can pause as well.
			game.Do("pad1.B pad1.RightBumper");
			Assert.Equal(1, Time.timeScale);
			Assert.True(loop.IsPlaying);
			game.Do("pad2.Start");
			Assert.Equal(0, Time.timeScale);
			Assert.True(Obj("PausePanel").activeSelf);
		}

		[Fact]
		public void PlayerCountSetsPlayersAndViewports()
		{
			var game = new Game("FreeForAll").Do("wait 1", "P Alpha4");
			Assert.Contains("PlayerCount: Players set at 4", game.Out);
			// With four players the cameras form a grid of two rows: the top row at y 0.45 and the
			// bottom row at y 0. Substring(1, 14) keeps just the "x:0.00, y:0.45" part of the Rect
			// text.
			Assert.Equal(new[] { "x:0.00, y:0.45", "x:0.50, y:0.45", "x:0.00, y:0.00", "x:0.50, y:0.00" },
				g_GameManager.gm.playerControllers.Select(p => p.GetComponentInChildren<Camera>().rect.ToString().Substring(1, 14)));
			// With three players, player 1's camera spans the full width of the top band, and the
			// fourth controller is switched off.
			game.Do("P Alpha3", "show Player/UIandCam/CamArray/MainCam");
			Assert.Contains("rect=(x:0.00, y:0.45, width:1.00, height:0.45)", game.Out);
			Assert.Equal(new[] { true, true, true, false }, g_GameManager.gm.playerControllers.Select(p => p.gameObject.activeSelf));
			Assert.Equal(0, Engine.errors);
		}

		[Fact]
		public void KillAndRespawnByNumber()
		{
			// K with Alpha2 acts on the second controller, "Player(Clone)[1]", and leaves player 1
			// alive. The victim's HUD counts one death.
			var game = new Game("FreeForAll").Do("wait 1", "K Alpha2");
			var mech = Get<c_Mech>("Player(Clone)[1]/Mech");
			Assert.True(mech.dead);
			Assert.False(Player(1).co.GetComponent<c_Mech>().dead);
			Assert.Contains("Player(Clone)[1]/UIandCam/HUD/Score: K:0/D:1", game.Out);
			// R with Alpha2 revives the same mech object, and its HUD shows the MG at 30 rounds
			// and 3 magazines again.
			game.Clear().Do("R Alpha2");
			Assert.False(mech.dead);
			Assert.Contains("Player(Clone)[1]/UIandCam/HUD/CockpitCanvas/Weapon: MG:30/3", game.Out);
		}

		[Fact]
		public void TuningKeysStepSettingsShowThemAndApply()
		{
			// Each letter picks a setting, and Equals, Minus or R steps it. The damage trace runs
			// Equals to x1.5, Minus to x1, Minus to x0.5, then R back to x1. M toggles melee
			// instakill, and "wait 50" lets the HUD report fuel.
			var game = new Game("FreeForAll").Do("wait 1").Clear().Do("D Equals", "D Minus", "D Minus", "D R", "S Equals", "S R", "F O", "F Equals",
				"F R", "O Equals", "B Equals", "H Minus", "M", "wait 50");
			foreach (string line in new[] { "DamageMod: Damage Level set to x1.5", "DamageMod: Damage Level set to x0.5", "DamageMod: Damage Level set to x1",
				"SpeedMod: Speed Limit set to x1.5", "SpeedMod: Speed Limit set to x1", "FuelUse: Fuel Use set to x0.1/s", "FuelUse: Fuel Use set to x1/s",
				"OverHull: OverHull Capacity set to +1", "BaseHull: BaseHullMod set to x2", "MeleeInstakill: MeleeInstakill" })
				Assert.Contains("GameManager/Canvas/Tuning/" + line + "\n", game.Out);
			Assert.Contains("Player(Clone)[1]/UIandCam/HUD/Hull: Hull:75/100", game.Out);
			Assert.Contains("Player/UIandCam/HUD/CockpitCanvas/Fuel: Fuel:99", game.Out);
			// A second M switches instakill off again, which the tuning label then reads as Normal
			// Melee.
			game.Do("H R", "M");
			Assert.Contains("Player/UIandCam/HUD/Hull: Hull:300/100", game.Out);
			Assert.Equal("Normal Melee", Text("GameManager/Canvas/Tuning/MeleeInstakill"));
		}

		[Fact]
		public void BattleLogRowsMergeEmptyAndScroll()
		{
			var game = new Game("FreeForAll").Do("wait 1");
			Transform me = Obj("Player/Mech").transform, them = Obj("Player(Clone)[1]/Mech").transform;
			Transform log = Obj("Content").transform;
			// Player 2 is set eight units along player 1's forward, so MG rounds fired straight
			// ahead reach it.
			them.position = me.position + me.forward * 8;
			game.Do("30 pad1.RightBumper", "H Minus", "H Minus", "H Minus", "H Minus", "10 pad1.RightBumper");
			// A row prints its time, then the dealer with a trailing ">", the damage as amount,
			// "d-" and kind, and the target with a leading ">".
			Assert.Matches(@"LogRow\(Clone\)\[1\]/Time: \d\d:\d\d:\d\d\n.*Dealer: Player1>\n.*Damage: 1d-bullet\n.*Target: >Player2\n", game.Out);
			Assert.Equal(Color.white, log.GetChild(0).GetComponent<Image>().color);
			Assert.Equal(Color.gray, log.GetChild(log.childCount - 1).GetComponent<Image>().color);
			// BattleLogToTop False leaves the scrollbar at 1. After True and a reset it reads 0
			// and the log has no rows.
			game.Do("call GameManager BattleLogToTop False");
			Assert.Equal(1, Get<Scrollbar>("Scrollbar").value);
			game.Do("call GameManager BattleLogToTop True", "call GameManager ResetBattleLog", "R Alpha2");
			Assert.Equal(0, Get<Scrollbar>("Scrollbar").value);
			Assert.Equal(0, log.childCount);
			// With storeDamage on, repeated blade hits are gathered into one row instead of one
			// row each.
			g_GameManager.gm.storeDamage = true;
			them.position = me.position + me.forward * 3.5f;
			game.Do("pad1.Down", "wait 20", "160 pad1.RightBumper");
			Transform row = log.GetChild(0);
			Match merged = Regex.Match(row.GetComponentsInChildren<Text>()[2].text, @"^(\d+)d-(\d+)knife$");
			Assert.Equal(1, log.childCount);
			// One row for the whole run: each knife hit does 100 / 3 x 0.02.
			Assert.Equal(Mathf.RoundToInt(int.Parse(merged.Groups[2].Value) * 2 / 3f), int.Parse(merged.Groups[1].Value));
			Assert.InRange(int.Parse(merged.Groups[2].Value), 100, 200);
			Assert.Equal(Color.gray, row.GetComponent<Image>().color);
			// A single killing blade hit starts no run: it is written at once, in grey.
			game.Do("call GameManager ResetBattleLog", "R Alpha2", "M");
			them.position = me.position + me.forward * 3.5f;
			game.Do("10 pad1.RightBumper");
			Assert.Equal(1, log.childCount);
			Assert.Matches(@"^\d+d 1knife$", log.GetChild(0).GetComponentsInChildren<Text>()[2].text);
			Assert.Equal(Color.gray, log.GetChild(0).GetComponent<Image>().color);
		}

		[Fact]
		public void AStoredRunIsWrittenUnderItsOwnTarget()
		{
			// Mission merges blade hits: a run on the depot, then bullets at the turret ahead.
			var game = new Game("Mission").Do("wait 1");
			Transform me = Obj("Player/Mech").transform;
			// This spot puts the blade on the depot. After twenty slashing steps the blade is put
			// away, and the mech moves in front of the turret to fire bullets.
			me.position = new Vector3(-30, 0, -20.5f);
			game.Do("pad1.Down", "wait 20", "20 pad1.RightBumper", "pad1.Up", "wait 1");
			me.position = new Vector3(0, 0, -13);
			game.Do("wait 10", "10 pad1.RightBumper", "wait 20");
			// Row(i) returns the Text children in order: index 1 is the dealer, 2 the damage and 3
			// the target.
			string[] Row(int i) => Obj("Content").transform.GetChild(i).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
			Assert.Matches(@"^\d+d-\d+knife$", Row(0)[2]);
			Assert.Equal(new[] { "Player1>", ">Depot" }, new[] { Row(0)[1], Row(0)[3] });
			Assert.Equal(">Turret", Row(1)[3]);
		}

		[Fact]
		public void RestartAndBackToMainRunWithTimeRunning()
		{
			// Restarting while paused must create a new game manager that starts unpaused with
			// timeScale 1.
			var game = new Game("FreeForAll").Do("wait 1", "Escape");
			var before = g_GameManager.gm;
			game.Do("call GameManager RestartScene");
			Assert.NotSame(before, g_GameManager.gm);
			Assert.False(g_GameManager.gm.paused);
			Assert.Equal(1, Time.timeScale);
			// Going back to main while paused also leaves time running. It returns to RootScene,
			// whose menu lists Free For All again.
			game.Do("Escape", "call GameManager BackToMain", "wait 4");
			Assert.Equal("RootScene", SceneManager.GetActiveScene().name);
			Assert.Equal(1, Time.timeScale);
			Assert.Contains("Free For All", Engine.guiButtons);
		}

		[Fact]
		public void CenterSpawnTogglesAndSpotsDoNotRepeat()
		{
			// C switches to center spawning, then each player is respawned once.
			var game = new Game("FreeForAll").Do("wait 1", "C", "R Alpha1", "R Alpha2", "R Alpha3", "R Alpha4");
			Assert.Contains("GameManager/Canvas/Tuning/CenterSpawn: Spawn in Center", game.Out);
			var centers = g_GameManager.gm.spawnmanager.easyspawnspots.Select(s => s.position).ToList();
			// Each player is matched to a center spot within 0.01 units. Sorted, the indices must
			// be exactly 0 to 3, so no spot repeats and none is missed.
			var at = g_GameManager.gm.playerControllers.Select(p => centers.FindIndex(c => Vector3.Distance(c, p.co.transform.position) < 0.01f));
			Assert.Equal(new[] { 0, 1, 2, 3 }, at.OrderBy(i => i));
			game.Do("C");
			Assert.Equal("Spawn in Outskirts", Text("GameManager/Canvas/Tuning/CenterSpawn"));
			// Fewer center spots than outskirts, switched to mid-pool: three respawns use the two.
			g_GameManager.gm.spawnmanager.easyspawnspots = g_GameManager.gm.spawnmanager.easyspawnspots.Take(2).ToArray();
			// Player 4 respawns in the outskirts before C switches back to center. The three
			// respawns that follow must log no error, and each player lands on one of the two
			// remaining spots.
			game.Do("R Alpha4", "C", "R Alpha1", "R Alpha2", "R Alpha3");
			Assert.Equal(0, Engine.errors);
			Assert.All(g_GameManager.gm.playerControllers.Take(3), p => Assert.Contains(centers.Take(2), c => Vector3.Distance(c, p.co.transform.position) < 0.01f));
		}
	}
}
