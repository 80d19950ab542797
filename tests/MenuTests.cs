/*
 * Checks the menus and screens outside level 2: the title room, the instruction pages, the death
 * screen, the Escape key in every level, and how the command runner treats bad input. Each test
 * loads a level with Engine.Load and measures load timing by counting "level N" lines with Said
 * before and after a short wait.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void TitleDropsTheWallAndTeleportsToTheInstructions()
	{
		Engine.Load(0);
		GameObject title = Find("Title");
		Run("walk RoomTrigger", "wait 0.5", "show TrickWall");
		// The show command's printed line reports the trick wall as untagged and inactive after
		// the room trigger.
		Assert.Equal(1, Said("TrickWall (Untagged, inactive)"));
		Assert.Equal(1, Said("sound lightsOn"));
		Assert.True(title.transform.position.z < 25);
		Run("walk TeleportTrigger", "wait 0.1");
		Assert.True(Find("BlackoutCamera").activeInHierarchy);
		Assert.False(Find("Main Camera").activeInHierarchy);
		Assert.Equal(1, Said("sound teleport"));
		Run("wait 2.8");
		// Level 1 loads between 2.9 and 3.1 s after the teleport.
		Assert.Equal(0, Said("level 1"));
		Run("wait 0.2");
		Assert.Equal(1, Said("level 1"));
	}

	[Fact]
	public void EscapeTogglesFullScreenOnceAFrameInEveryLevel()
	{
		for (int level = 0; level < 4; level++)
		{
			Engine.Load(level);
			// Level 2 is given its 8.1 s intro so that the controls are unlocked before Escape is
			// pressed.
			Run(level == 2 ? "wait 8.1" : "wait 0.1");
			bool before = Screen.fullScreen;
			Run("press Escape");
			// Screen.fullScreen only reports a change after the frame ends, so this shows the
			// pressed frame has ended with the value flipped.
			Assert.NotEqual(before, Screen.fullScreen);
		}
	}

	[Fact]
	public void InstructionPagesRevealLineByLineAndSpaceStartsTheGameFromTheLastPage()
	{
		Engine.Load(1);
		GameObject third = Find("Instructions01Line03"), prompt = Find("PressSpaceToContinue");
		// This waits at most 1 s for the third line. The fourth is still hidden then, and Space
		// shows the rest of the page at once while the prompt follows 0.1 s later.
		for (int frame = 0; frame < 50 && !third.renderer.enabled; frame++)
			Run("wait 0.02");
		Assert.False(Find("Instructions01Line04").renderer.enabled);
		Run("press Space");
		Assert.True(third.renderer.enabled && !prompt.renderer.enabled);
		Run("wait 0.1");
		Assert.True(prompt.renderer.enabled);
		Assert.Equal(4, Said("sound tick"));
		Run("press Space");
		Assert.False(third.renderer.enabled);
		Run("wait 0.4", "press Space", "wait 0.4");
		Assert.True(Find("Instructions03Line03").renderer.enabled);
		Assert.Equal("Press Space To Play", Find("PressSpaceToContinue").GetComponent<TextMesh>().text);
		Run("press Space", "wait 0.1");
		// Find compares names exactly, so this lower-case camera is a different name from
		// BlackoutCamera.
		Assert.True(Find("blackoutCamera").GetComponent<Camera>().enabled);
		Assert.Equal(1, Said("sound gameStart"));
		Run("wait 2.1");
		Assert.Equal(0, Said("level 2"));
		Run("wait 0.1");
		Assert.Equal(1, Said("level 2"));
	}

	[Fact]
	public void ReturnSkipsTheInstructionsFromTheFirstPage()
	{
		Engine.Load(1);
		Run("press Return", "wait 2.3");
		Assert.Equal(1, Said("level 2"));
	}

	[Fact]
	public void DeathScreenWooshesOnceStartsItsAnimatorAfterThreeSecondsAndSpaceGoesToTheTitle()
	{
		Engine.Load(3);
		Run("wait 2.9");
		// The animator switches on between 2.9 and 3.1 s.
		Assert.False(Find("DeathScreen").GetComponent<Animator>().enabled);
		Run("wait 0.2");
		Assert.True(Find("DeathScreen").GetComponent<Animator>().enabled);
		Assert.Equal(1, Said("sound woosh"));
		Run("press Space");
		Assert.Equal(1, Said("level 0"));
	}

	[Fact]
	public void UnknownCommandsAndNamesPrintAnErrorAndTheRunGoesOn()
	{
		Engine.Load(0);
		// Each bad command prints one error, and the walk after them still runs, as the lights-on
		// sound shows.
		Run("jump", "walk Nowhere", "wait soon", "press Q", "walk RoomTrigger", "wait 0.1");
		Assert.Equal(1, Said("error: unknown command jump"));
		Assert.Equal(1, Said("error: no object named Nowhere"));
		Assert.Equal(1, Said("error: wait cannot take soon"));
		Assert.Equal(1, Said("error: press cannot take Q"));
		Assert.Equal(1, Said("sound lightsOn"));
	}

	[Fact]
	public void AClickLoadsTheTitleFromTheDeathScreenOnly()
	{
		Engine.Load(0);
		Run("click Title", "wait 0.1");
		Assert.Equal(1, Said("level 0"));
		Engine.Load(3);
		Run("click DeathScreen", "wait 0.02");
		// The death-screen click must add one more "level 0" line than the title click left.
		Assert.Equal(2, Said("level 0"));
	}
}
