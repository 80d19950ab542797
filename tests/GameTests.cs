/*
 * Checks the player's side of level 2: the intro, the cloak meter, the game clock, infecting
 * servants and the kernel, the flickering screens, and the win screen with its rank. Most tests
 * start from PLAY through StartGame and then alternate commands with waits, reading HUD text,
 * material names and component flags between them. Sounds and level loads are checked through the
 * lines that Said counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	[Fact]
	public void IntroTurnsToTheLookAtPointsThenUnlocksTheControlsAndShowsGo()
	{
		Engine.Load(2);
		GameObject body = Find("Player");
		Player player = body.GetComponent<Player>();
		// The timings are measured from the load: AWAKE01 at 0.1 s, facing the third look-at point
		// by 4.9 s, AWAKE02 by 5.2 s, and PLAY facing the fourth point at 8.1 s, which is the same
		// wait StartGame uses.
		Run("wait 0.1");
		Assert.Equal(PlayerState.AWAKE01, player.playerState);
		Assert.False(body.GetComponent<MouseLook>().enabled);
		Assert.Equal(1, Said("sound wakeUp"));
		Run("wait 4.8");
		Assert.True(Facing(body, Find("CAM_LOOK_AT03")) < 2);
		Run("wait 0.3");
		Assert.Equal(PlayerState.AWAKE02, player.playerState);
		Assert.Equal(2, Said("sound swoosh"));
		Run("wait 2.9");
		Assert.True(Facing(body, Find("CAM_LOOK_AT04")) < 2);
		Assert.Equal(PlayerState.PLAY, player.playerState);
		Assert.True(Find("GoText").activeInHierarchy);
		Assert.True(body.GetComponent<CharacterMotor>().enabled && Find("Main Camera").GetComponent<MouseLook>().enabled);
		Run("wait 5.1");
		// GoText has left Engine.Objects 5.1 s after PLAY, so Find returns null.
		Assert.Null(Find("GoText"));
	}

	[Fact]
	public void CloakDrainsThenRestsThreeSecondsAndRecharges()
	{
		Player player = StartGame();
		Run("press Space", "wait 0.98");
		Assert.True(player.trojanMode);
		Assert.Equal(85f, player.trojanTime, 0);
		// The meter's x scale follows trojanTime over 100 here, so 85 gives 0.85.
		Assert.Equal(0.85f, Find("TrojanMeter").transform.localScale.x, 2);
		Assert.True(Find("Main Camera").GetComponent<GrayscaleEffect>().enabled && Find("Main Camera").GetComponent<Bloom>().enabled);
		Assert.Equal("hudCloaked", Find("HUDOverlay").renderer.material.name);
		// After 6.98 s cloaked, Space no longer cloaks. It still fails 2.5 s later and works after
		// a further 1 s, which brackets the rest period.
		Run("wait 6", "press Space");
		Assert.False(player.trojanMode);
		Run("wait 2.5", "press Space");
		Assert.False(player.trojanMode);
		Run("wait 1", "press Space");
		Assert.True(player.trojanMode);
		Run("press Space");
		float resting = player.trojanTime;
		Run("wait 1");
		// Uncloaked, trojanTime climbs 5 per second.
		Assert.Equal(resting + 5, player.trojanTime, 1);
		Assert.Equal("hudNormal", Find("HUDOverlay").renderer.material.name);
	}

	[Fact]
	public void ClockCountsGameMinutesAtTheMultiplier()
	{
		StartGame();
		// 20.4 s at the 3.0x multiplier is 61.2 game seconds, which the clock shows as 1'1".
		Run("wait 20.4");
		Assert.StartsWith("Time: 1'1\"", Find("TimeHud").GetComponent<TextMesh>().text);
		Assert.Equal("Time Multiplier: 3.0x", Find("TimeMultiplierHud").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void InfectingAServantSwapsItForAPushedRagdollAndSlowsTheClock()
	{
		Player player = StartGame();
		GameObject servant = Find("Servant01");
		servant.GetComponent<Servant>().debugStayStill = true;
		Put("Player", servant.transform.position.x + 1, servant.transform.position.z);
		Run("wait 0.02");
		Assert.Equal("hudInfect", Find("HUDOverlay").renderer.material.name);
		// An E pressed while cloaked does nothing, so the servant stays the same object.
		Run("press Space", "press E", "press Space", "wait 0.1");
		Assert.Same(servant, Find("Servant01"));
		// FixedUpdate and the trigger messages then run every 0.04 s instead of every 0.02 s, and
		// the Play constructor sets the step back for the next test.
		Time.fixedDeltaTime = 0.04f;
		Run("press E", "wait 0.1");
		Assert.Null(Find("Servant01"));
		GameObject ragdoll = Find("RagServant");
		// A positive dot product means the ragdoll moves away from the player. Infecting takes the
		// multiplier from 3.0 to 2.8.
		Assert.True(Vector3.Dot(ragdoll.rigidbody.velocity, ragdoll.transform.position - player.transform.position) > 0);
		Assert.Equal(2.8f, player.masterTimeMultiplier, 3);
	}

	[Fact]
	public void InfectingTheKernelTurnsTheWorldRedDropsTheFirewallAndReturns()
	{
		Player player = StartGame();
		// E at the goal while facing the fourth look-at point leaves the player in PLAY, and only
		// facing the kernel starts the cutscene.
		Run("walk Goal", "look CAM_LOOK_AT04", "wait 0.1", "press E", "wait 0.02");
		Assert.Equal(PlayerState.PLAY, player.playerState);
		Run("look Kernel", "wait 0.1", "press E", "wait 0.02");
		Assert.Equal(PlayerState.CUTSCENE01, player.playerState);
		Run("wait 2.5");
		Assert.Equal(Color.red, Find("KernelFlare").GetComponent<ParticleSystem>().startColor);
		Assert.Equal(Color.red, Find("BinaryParticles01").GetComponent<ParticleSystem>().startColor);
		// At 2.5 s the red has reached tile 02 but not tile 06, and by 5.1 s every floor-tagged
		// tile is red.
		Assert.Equal("floorTileRed", Find("FloorTile02").renderer.material.name);
		Assert.Equal("floorTile", Find("FloorTile06").renderer.material.name);
		Assert.True(Find("MasterLight").GetComponent<Light>().color.g < 0.9f);
		Run("wait 2.6");
		Assert.All(GameObject.FindGameObjectsWithTag("floor"), tile => Assert.Equal("floorTileRed", tile.renderer.material.name));
		Assert.Equal(PlayerState.CUTSCENE02, player.playerState);
		Assert.False(Find("Firewall").GetComponent<BoxCollider>().enabled);
		Assert.False(Find("FirewallParticles").GetComponent<ParticleSystem>().enableEmission || Find("FirewallEmitter").GetComponent<ParticleEmitter>().emit);
		Run("wait 7");
		Assert.Equal(PlayerState.PLAY, player.playerState);
		Assert.Equal(0, Vector3.Distance(Find("Goal").transform.position, player.transform.position), 3);
		Assert.Equal("screenError", Find("Screen01").renderer.material.name);
	}

	[Fact]
	public void ScreensFlickerBetweenTheirFirstTwoImages()
	{
		Engine.Load(2);
		Renderer screen = Find("Screen02").renderer;
		List<float> changes = new List<float>();
		string shown = null;
		for (int frame = 1; frame <= 1000; frame++)
		{
			Run("wait 0.02");
			if (screen.material.name != shown)
				changes.Add(frame * 0.02f);
			shown = screen.material.name;
			Assert.NotEqual("screenError", shown);
		}
		Assert.True(changes.Count > 5);
		for (int change = 2; change < changes.Count; change++)
			Assert.InRange(changes[change] - changes[change - 1], 0.19f, 3.03f);
	}

	[Fact]
	public void WinningHidesTheHudRanksTheTimeRevealsTheTextsAndSpaceRestarts()
	{
		Player player = StartGame();
		Run("walk Win", "wait 0.1");
		Assert.Equal(PlayerState.WIN01, player.playerState);
		// Winning hides the HUD and enables the blackout camera. The rank and time appear at 4 s,
		// and the last texts are still hidden at 5.1 s but all shown by 5.6 s.
		Assert.False(Find("HUDOverlay").renderer.enabled || Find("TimeHud").renderer.enabled || Find("MasterHUD").renderer.enabled);
		Assert.True(Find("BlackoutCamera").GetComponent<Camera>().enabled);
		Run("wait 4");
		Assert.Equal("RANK: A", Find("RankWin").GetComponent<TextMesh>().text);
		Assert.StartsWith("Time: 0'", Find("InfectionTimeWin").GetComponent<TextMesh>().text);
		Assert.True(Find("WinningParticles").activeInHierarchy);
		Run("wait 1.1");
		Assert.False(Find("WinText03").renderer.enabled || Find("PressSpaceToPlayAgain").renderer.enabled);
		Run("wait 0.5");
		Assert.True(new[] { "WinText01", "WinText02", "WinText03", "PressSpaceToPlayAgain" }.All(text => Find(text).renderer.enabled));
		Assert.Equal(3, Said("sound winText"));
		Run("press Space");
		Assert.Equal(1, Said("level 0"));
	}

	[Theory]
	[InlineData(4, "B")]
	[InlineData(6, "C#")]
	[InlineData(10, "D")]
	[InlineData(11, "F")]
	public void RankFollowsTheGameMinutes(int minutes, string rank)
	{
		Player player = StartGame();
		player.masterTimeMultiplier = 50;
		// At multiplier 50 each 0.02 s of waiting is one game second by the rate the clock test
		// checks, so 4 minutes is a 4.8 s wait (240 game seconds).
		Run("wait " + (minutes * 60 * 0.02f));
		Run("walk Win", "wait 4.2");
		Assert.Equal("RANK: " + rank, Find("RankWin").GetComponent<TextMesh>().text);
	}
}
