/*
 * Checks the guards, the servant and the watcher of level 2 by stepping the level in short waits
 * and reading their states, light colours, agent speeds and destinations between steps. Each test
 * loads level 2, either directly or past its intro through StartGame, and moves the player with
 * Put or the walk command. Time is counted as 0.02 s per polled wait, and level loads are checked
 * through the "level N" lines that Said counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Play
{
	[Fact]
	public void GuardPatrolsItsPointsInTurnPausingAtEach()
	{
		Engine.Load(2);
		Guard guard = Find("Guard01").GetComponent<Guard>();
		List<int> route = new List<int>();
		float paused = 0;
		// 2500 waits give the guard 50 s. A pause is the run of IDLE frames, which is summed until
		// the guard moves again.
		for (int frame = 0; frame < 2500; frame++)
		{
			Run("wait 0.02");
			if (guard.guardState == GuardState.IDLE)
				paused += 0.02f;
			else if (paused > 0)
			{
				// A pause is only checked once it ends, so one still running when the loop stops
				// goes unchecked.
				Assert.InRange(paused, 0.99f, 3.55f);
				paused = 0;
			}
			// Recording only changes leaves the visiting order, and 0, 1, 2, 0, 1 shows three
			// points taken in turn with a wrap to the first.
			if (route.Count == 0 || route.Last() != guard.patrolIndex)
				route.Add(guard.patrolIndex);
		}
		Assert.Equal(new[] { 0, 1, 2, 0, 1 }, route.Take(5));
	}

	[Fact]
	public void GuardPursuesTheSeenPlayerAndCatchesHimForTheDeathScreen()
	{
		Player player = StartGame();
		GameObject guard = Find("Guard01");
		Put("Player", guard.transform.position.x + 6, guard.transform.position.z);
		Run("wait 0.1");
		Assert.Equal(GuardState.PURSUE, guard.GetComponent<Guard>().guardState);
		Assert.Equal(Color.red, guard.GetComponent<Light>().color);
		Assert.Equal(7f, guard.GetComponent<NavMeshAgent>().speed);
		// This allows at most 150 frames (3 s) for the catch, and stops at CAUGHT so that the
		// later waits are timed from it.
		for (int frame = 0; frame < 150 && player.playerState != PlayerState.CAUGHT; frame++)
			Run("wait 0.02");
		Assert.Same(guard, player.incarceratingGuard);
		// Measured from the catch, the particles and lowered music appear by 0.12 s and are gone
		// by 3.12 s, and level 3 loads between 8.82 and 9.12 s.
		Run("wait 0.12");
		Assert.NotNull(Find("DeathParticles"));
		Assert.True(Find("Music").audio.volume < 1);
		Run("wait 3");
		Assert.Null(Find("DeathParticles"));
		Assert.True(Facing(player.gameObject, guard) < 2);
		Run("wait 5.7");
		Assert.Equal(0, Said("level 3"));
		Run("wait 0.3");
		Assert.Equal(1, Said("level 3"));
	}

	[Fact]
	public void CloakedPlayerIsNeitherPursuedNorCaught()
	{
		Player player = StartGame();
		GameObject guard = Find("Guard01");
		Put("Player", guard.transform.position.x + 6, guard.transform.position.z);
		// The guard sees the player for two frames before Space cloaks him, and it then drops back
		// to a green light and speed 3.5.
		Run("wait 0.04", "press Space");
		Assert.Equal(Color.green, guard.GetComponent<Light>().color);
		Assert.Equal(3.5f, guard.GetComponent<NavMeshAgent>().speed);
		Put("Player", guard.transform.position.x, guard.transform.position.z);
		Run("wait 0.2");
		Assert.Equal(PlayerState.PLAY, player.playerState);
		Run("walk CAM_LOOK_AT04", "wait 0.1");
		Assert.NotEqual(GuardState.PURSUE, guard.GetComponent<Guard>().guardState);
		// Once the player walks off, the guard is heading back to its first patrol point exactly.
		Assert.Equal(0, guard.GetComponent<Guard>().patrolIndex);
		Assert.Equal(0, Vector3.Distance(Find("Guard01Point01").transform.position, guard.GetComponent<NavMeshAgent>().destination));
	}

	[Fact]
	public void AWallHidesThePlayerFromAGuardThatHasHimInSight()
	{
		Player player = StartGame();
		GameObject guard = Find("Guard01");
		bool inSight = false;
		Run("walk HideSpot");
		for (int frame = 0; frame < 750; frame++)
		{
			Run("wait 0.02");
			// The flag is ORed across frames because it only needs to be set once to show that the
			// guard had the player in range while never pursuing him.
			inSight |= guard.GetComponentInChildren<GuardTrigger>().isTriggered;
			Assert.NotEqual(GuardState.PURSUE, guard.GetComponent<Guard>().guardState);
		}
		Assert.True(inSight);
		Assert.Equal(PlayerState.PLAY, player.playerState);
	}

	[Fact]
	public void ServantReportsTheUncloakedPlayerToTheNearestGuardWhoSearchesThenPatrols()
	{
		StartGame();
		Servant servant = Find("Servant01").GetComponent<Servant>();
		Put("Player", servant.transform.position.x + 4, servant.transform.position.z);
		// The first Space cloaks the player so the servant stays calm, and the second uncloaks him
		// so the servant detects him.
		Run("press Space", "wait 0.1");
		Assert.False(servant.isAlert);
		Run("press Space", "wait 0.1");
		Assert.Equal(ServantState.DETECT, servant.servantState);
		Guard nearest = GameObject.FindGameObjectsWithTag("guard").Select(guard => guard.GetComponent<Guard>()).OrderBy(guard => Vector3.Distance(guard.transform.position, servant.transform.position)).First();
		Assert.True(Vector3.Distance(nearest.transform.position, servant.gameObject.GetComponent<NavMeshAgent>().destination) < 0.2f);
		Vector3 seen = servant.playerLocation;
		Run("walk CAM_LOOK_AT04");
		for (int frame = 0; frame < 1500 && nearest.guardState != GuardState.ALERTED; frame++)
			Run("wait 0.02");
		// One more frame is run before reading the yellow light and the destination, which must
		// equal the spot the servant recorded.
		Run("wait 0.02");
		Assert.Equal(Color.yellow, nearest.gameObject.GetComponent<Light>().color);
		Assert.Equal(seen, nearest.gameObject.GetComponent<NavMeshAgent>().destination);
		float alerted = 0;
		// Alerted time is counted in 0.02 s steps up to a 40 s cap.
		for (; alerted < 40 && nearest.guardState == GuardState.ALERTED; alerted += 0.02f)
			Run("wait 0.02");
		Assert.InRange(alerted, 10, 40);
		Assert.Equal(GuardState.PATROL, nearest.guardState);
		Assert.Equal(Color.green, nearest.gameObject.GetComponent<Light>().color);
	}

	[Fact]
	public void WatcherKeepsFacingThePlayer()
	{
		Engine.Load(2);
		foreach (string place in new[] { "Goal", "HideSpot" })
		{
			Run("walk " + place, "wait 0.02");
			Assert.True(Facing(Find("WatcherEye"), Find("Player")) < 1);
		}
	}
}
