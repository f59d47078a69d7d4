using System.Linq;
using UnityEngine;
using Xunit;
using static Program.Tests.Game;

namespace Program.Tests
{
	public class MatchTests
	{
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
			Assert.Equal(4, at.Distinct().Count());
			foreach (string line in new[] { "DamageMod: Damage Level set to x1", "SpeedMod: Speed Limit set to x1", "FuelUse: Fuel Use Disabled",
				"OverHull: OverHull Capacity set to +0", "PlayerCount: Players set at 2", "CenterSpawn: Spawn in Outskirts" })
				Assert.Contains("GameManager/Canvas/Tuning/" + line, game.Out);
			Assert.False(Obj("PausePanel").activeSelf);
			Assert.Equal(0, Obj("Content").transform.childCount);
			Assert.Equal(0, Engine.errors);
		}
	}
}
