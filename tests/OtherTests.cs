/*
 * Drives whole scenes from scripted input and checks the resulting object state. Each test builds
 * a Game for a named scene and feeds it a script through Do (keys, axes, waits, calls and show).
 * It then reads objects back through the statically imported Obj, Text and Get helpers and
 * compares them with hand-worked numbers. Tests that keep the game variable continue one run,
 * while those that construct a second Game start another run with a different script.
 */
using Assets.MultiAudioListener;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using static Program.Tests.Game;

namespace Program.Tests
{
	public class OtherTests
	{
		/// <summary>
		/// Compares vectors by Euclidean distance under 0.01 and puts both values in the failure
		/// message, which absorbs float drift from per-frame updates.
		/// </summary>
		static void Near(Vector3 want, Vector3 got) => Assert.True(Vector3.Distance(want, got) < 0.01f, want + " vs " + got);
		/// <summary>
		/// Scalar form of the same check; Euler angles come back in the 0–360 range, so expected
		/// pitches are written as 300 or 315 rather than negative values.
		/// </summary>
		static void Near(float want, float got) => Assert.True(System.Math.Abs(want - got) < 0.01f, want + " vs " + got);
		static Transform T(string path) => Obj(path).transform;

		[Fact]
		public void FpsReadoutSettlesAtTheFrameTime()
		{
			new Game("FreeForAll").Do("wait 1");
			// The readout pairs milliseconds with fps = 1000 / ms, so 2.0 ms shows 500 fps and
			// 20.0 ms shows 50 fps.
			Assert.Equal("2.0 ms (500 fps)", Text("GameManager/Canvas/FPS"));
			new Game("FreeForAll").Do("wait 60");
			Assert.Equal("20.0 ms (50 fps)", Text("GameManager/Canvas/FPS"));
		}

		[Fact]
		public void RightClickStepsTheCrosshairAndACallTintsIt()
		{
			new Game("FreeForAll").Do("Mouse1");
			Assert.Equal("Cross", Text("Player/UIandCam/HUD/CrosshairName"));
			// The color call comes after the four clicks, so the assertions see the stepped sprite
			// and the tint together.
			new Game("FreeForAll").Do("Mouse1", "Mouse1", "Mouse1", "call Player/UIandCam/HUD/Reticle ChangeColor red");
			Image reticle = Get<Image>("Player/UIandCam/HUD/Reticle");
			Assert.Equal("Dot", reticle.sprite.name);
			Assert.Equal("Dot", Text("Player/UIandCam/HUD/CrosshairName"));
			Assert.Equal(Color.red, reticle.color);
		}

		[Fact]
		public void TabTStepsTheTerrainAndTabSTheSkybox()
		{
			new Game("FreeForAll").Do("Tab T", "T", "Tab S");
			Assert.Equal("Dunes", Text("GameManager/Canvas/Terrain"));
			Assert.True(Obj("Dunes").activeSelf && !Obj("Hills").activeSelf);
			Assert.Equal("Dusk", Text("GameManager/Canvas/Skybox"));
			Assert.Equal("Dusk", RenderSettings.skybox.name);
			// Three steps end on Hills again, so stepping wraps around the terrain list.
			new Game("FreeForAll").Do("Tab T", "Tab T", "Tab T");
			Assert.Equal("Hills", Text("GameManager/Canvas/Terrain"));
			Assert.True(Obj("Hills").activeSelf && !Obj("Snowfield").activeSelf);
		}

		[Fact]
		public void MouseLookTurnsPitchesAndZoomsOnlyWhileLocked()
		{
			var game = new Game("Sandbox").Do("Mouse_X=1", "Escape", "Mouse_X=1", "AltHorizontal=2");
			Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
			Near(17, T("FreeCam").eulerAngles.y);
			game.Do("5 Mouse_Y=1", "scroll=1");
			// An Euler x of 300 is a pitch of -60 degrees.
			Near(300, T("FreeCam").eulerAngles.x);
			Assert.Equal(50, Get<Camera>("Lens").fieldOfView);
			// Ten more scroll steps bring the field of view to 15. Escape then releases the lock,
			// so the look and scroll inputs after it leave both pitch and field of view unchanged.
			game.Do("10 scroll=1", "Escape", "Mouse_Y=-1", "scroll=-1");
			Assert.Equal(15, Get<Camera>("Lens").fieldOfView);
			Near(300, T("FreeCam").eulerAngles.x);
			// A left click locks again, and one frame of Mouse_Y=-1 moves the pitch from 300 to
			// 315.
			game.Do("Mouse0", "Mouse_Y=-1");
			Near(315, T("FreeCam").eulerAngles.x);
		}

		[Fact]
		public void MovementCameraTurnsAndDrivesWithItsKeys()
		{
			new Game("Sandbox").Do("50 RightArrow", "50 UpArrow", "25 DownArrow", "25 LeftArrow");
			// The values fit 50 right turns reaching 30 degrees (0.6 a frame) and a net 25 forward
			// frames covering 5 units on that heading. That gives x = 5·sin30 = 2.5 and z =
			// 5·cos30 ≈ 4.33, and then 25 left turns bring the yaw back to 15.
			Near(new Vector3(2.5f, 1, 4.33f), T("DriveCam").position);
			Near(15, T("DriveCam").eulerAngles.y);
		}

		[Fact]
		public void PlayerMovesAlongWorldAxesAndRPaintsIt()
		{
			// The show command writes Ball's state to game.Out, which is where the Paint material
			// and its RGBA color are checked.
			var game = new Game("Sandbox").Do("10 W", "5 D", "10 A", "5 S", "R", "show Ball");
			Near(new Vector3(4, 0.5f, 1), T("Ball").position);
			Assert.NotEqual(Color.white, Get<MeshRenderer>("Ball").sharedMaterial.color);
			Assert.Contains("material=Paint RGBA(", game.Out);
		}

		[Fact]
		public void SpacePlaysTheExplosion()
		{
			new Game("Sandbox").Do("wait 1");
			// After a plain wait neither the sound nor the particles run, so the later run shows
			// that Space starts both.
			Assert.False(Get<MultiAudioSource>("Bomb").IsPlaying || Get<ParticleSystem>("Bomb").isPlaying);
			new Game("Sandbox").Do("Space");
			Assert.True(Get<MultiAudioSource>("Bomb").IsPlaying && Get<ParticleSystem>("Bomb").isPlaying);
		}

		[Fact]
		public void BoonSoundsWhereTheMechEntersIt()
		{
			// Sixty frames of forward-left stick carry the mech into the boon; the test checks the
			// logged clip position.
			var game = new Game("FreeForAll").Do("60 pad1.LeftStickY=1 pad1.LeftStickX=-1");
			Assert.Contains("PlayClipAtPoint pickup at (-10.00, 1.00, -10.00)", game.Out);
		}

		[Fact]
		public void BoonsSpinAndTheAimJitters()
		{
			var game = new Game("FreeForAll").Do("wait 1");
			Near(new Vector3(0.3f, 0.6f, 0.9f), T("AmmoCrate").eulerAngles);
			Transform aim = T("AimLoc");
			Vector3 first = aim.forward;
			float off = Vector3.Angle(first, aim.parent.forward);
			// The lower bound proves the aim moved at all; 0.71 caps its offset from the parent's
			// forward.
			Assert.InRange(off, 0.001f, 0.71f);
			game.Do("wait 11");
			// The bound is twice 0.71, the most that two aims, each within 0.71 of the parent's
			// forward, can differ by.
			Assert.InRange(Vector3.Angle(aim.forward, first), 0.001f, 1.42f);
		}

		[Fact]
		public void FixedGravitySpeedsAFallAndMountsFollowTheirParents()
		{
			new Game("Sandbox");
			Assert.Equal(T("DriveCam"), T("Scanner").parent);
			Near(new Vector3(0, 0.5f, 2), T("Scanner").position);
			Assert.Null(T("Bomb").parent);
			new Game("Sandbox").Do("wait 31");
			// FixedGravity adds 0.2 a step once the crate falls: 30 of the 31 steps.
			Near(Get<Rigidbody>("Crate").velocity.y - 6, Get<Rigidbody>("HeavyCrate").velocity.y);
			// After the 31 steps Bomb is attached under Ball at its origin, having started with no
			// parent.
			Assert.Equal(T("Ball"), T("Bomb").parent);
			Near(Vector3.zero, T("Bomb").localPosition);
		}

		[Fact]
		public void ScannerMarksTheHitOrItsRange()
		{
			new Game("Sandbox").Do("wait 1");
			Assert.Equal("Wall", Get<SetPosByRaycast>("Scanner").hitObject.name);
			Near(new Vector3(0, 0.5f, 19.5f), T("Dot").position);
			// After 30 right turns the ray misses, hitObject is null and Dot sits at the 30-unit
			// range along the scanner's forward.
			new Game("Sandbox").Do("30 RightArrow");
			Transform scanner = T("Scanner");
			Assert.Null(Get<SetPosByRaycast>("Scanner").hitObject);
			Near(scanner.position + scanner.forward * 30, T("Dot").position);
		}

		[Fact]
		public void FcsTargetsTheNearestHitNotItsOwnAndTurnsTheGuns()
		{
			new Game("Sandbox").Do("wait 1");
			Transform target = T("FcsTarget");
			Near(new Vector3(0, 1.5f, 19.5f), target.position);
			foreach (string gun in new[] { "GunL", "GunR" })
				Near((target.position - T(gun).position).normalized, T(gun).forward);
			new Game("Sandbox").Do("30 RightArrow");
			// With no hit, the target falls back to 100 units along View's forward.
			Near(T("View").position + T("View").forward * 100, T("FcsTarget").position);
		}

		[Fact]
		public void CanvasScaleFollowsViewportAndMatchMode()
		{
			var game = new Game("FreeForAll").Do("wait 1");
			Assert.Equal(1, Get<Canvas>("GameManager/Canvas").scaleFactor);
			// A root of 0.45 fits a match value of 0.5, where the scale is the geometric mean of
			// the width and height ratios. P Alpha4 halves that product to 0.5 × 0.45.
			Near(Mathf.Pow(0.45f, 0.5f), Get<Canvas>("Player/UIandCam/HUD").scaleFactor);
			game.Do("P Alpha4", "wait 1");
			Near(Mathf.Pow(0.5f * 0.45f, 0.5f), Get<Canvas>("Player/UIandCam/HUD").scaleFactor);
			new Game("Sandbox").Do("wait 1");
			Assert.Equal(0.5f, Get<Canvas>("LensHud").scaleFactor);
			Assert.Equal(1, Get<Canvas>("ViewHud").scaleFactor);
		}

		[Fact]
		public void PlayerPrefabMsgReadsBackItsNumbers()
		{
			var writer = new NetworkWriter();
			new MsgTypes.PlayerPrefabMsg { controllerID = 3, prefabIndex = 300 }.Serialize(writer);
			var msg = new MsgTypes.PlayerPrefabMsg();
			msg.Deserialize(new NetworkReader(writer));
			// The value 300 does not fit in a byte, so the round trip shows both fields keep their
			// full short width.
			Assert.Equal(new short[] { 3, 300 }, new[] { msg.controllerID, msg.prefabIndex });
		}

		[Fact]
		public void ZoomNarrowsBothCamerasWithinBounds()
		{
			var game = new Game("FreeForAll").Do("call Player/UIandCam Zoom 1");
			// Zoom 1 takes both cameras to 58. Zoom -5 is held at 60 and Zoom 100 at 15, which
			// shows where the field of view is bounded.
			Assert.Equal(new[] { 58f, 58f }, new[] { Get<Camera>("Player/UIandCam/CamArray/MainCam").fieldOfView, Get<Camera>("Player/UIandCam/CamArray/CockpitCam").fieldOfView });
			game.Do("call Player/UIandCam Zoom -5");
			Assert.Equal(60, Get<Camera>("Player/UIandCam/CamArray/CockpitCam").fieldOfView);
			game.Do("call Player/UIandCam Zoom 100");
			Assert.Equal(15, Get<Camera>("Player/UIandCam/CamArray/MainCam").fieldOfView);
		}

		[Fact]
		public void BodyKeepsTheTorsoFacingWhileLegsStrafe()
		{
			new Game("FreeForAll").Do("20 pad1.LeftStickX=1");
			// A full right stick turns the legs to 90 degrees while Body, under Legs, keeps the
			// torso's world rotation. The animator reads the sideways input as 1.
			Near(90, T("Player/Mech/Legs").eulerAngles.y);
			Near(T("Player/Mech/Torso").eulerAngles, T("Player/Mech/Legs/Hips/Body").eulerAngles);
			Near(1, (float)Get<Animator>("Player/Mech/Legs").parameters["xFloat"]);
		}
	}
}
