// The four levels, built in code in place of Unity's scenes: only the objects that the scripts
// look up, by tag, by name or through public fields. Materials and sounds are named placeholders.
// Everything stands on the ground (y 0); x and z are given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Levels
{
	/// <summary>
	/// Engine.Load clears the scene and runs the builder registered for a number, so this must run
	/// before the first Load, as Program.Main does; a number with no builder throws
	/// KeyNotFoundException there.
	/// </summary>
	public static void Register()
	{
		Engine.Register(0, Title);
		Engine.Register(1, Instructions);
		Engine.Register(2, Game);
		Engine.Register(3, Death);
	}

	/// <summary>
	/// The GameObject constructor already adds the object to the loaded scene. The parent is set
	/// after the position, and the parent setter keeps world position, so a child made at its
	/// parent's spot gets a zero offset and then moves with it.
	/// </summary>
	static GameObject Make(string name, float x, float z, string tag = "Untagged", GameObject parent = null)
	{
		GameObject made = new GameObject(name);
		made.tag = tag;
		made.transform.position = new Vector3(x, 0, z);
		if (parent != null)
			made.transform.parent = parent.transform;
		return made;
	}

	// Boxes are 3 high: from below the feet to above the eyes, where guards and servants look from.
	static GameObject Box(GameObject owner, float width, float depth, bool trigger)
	{
		// Returns the owner so that calls chain. Physics.Raycast hits only non-trigger boxes, and
		// Engine's trigger pass pairs two overlapping boxes only when at least one of them is a
		// trigger.
		BoxCollider box = owner.AddComponent<BoxCollider>();
		box.size = new Vector3(width, 3, depth);
		box.isTrigger = trigger;
		return owner;
	}

	/// <summary>
	/// A null text adds no TextMesh, as for the HUD images; an empty string adds one with blank
	/// text.
	/// </summary>
	static GameObject Shown(string name, string tag, string text, bool visible)
	{
		GameObject shown = Make(name, 0, 0, tag);
		shown.AddComponent<MeshRenderer>().enabled = visible;
		if (text != null)
			shown.AddComponent<TextMesh>().text = text;
		return shown;
	}

	static GameObject Trigger(string name, float x, float z, float size, string tag = "Untagged")
	{
		// With size 4 at z 8, the box covers z 6 to 10 and x -2 to 2.
		GameObject trigger = Box(Make(name, x, z, tag), size, size, true);
		trigger.AddComponent<WallTrigger>();
		return trigger;
	}

	static List<AudioClip> Clips(params string[] names)
	{
		// The order is kept, so a script that reads the list by index gets the clips in the order
		// named.
		return names.Select(name => new AudioClip(name)).ToList();
	}

	static GameObject Player(float x, float z)
	{
		GameObject player = Box(Make("Player", x, z, "Player"), 1, 1, false);
		Make("Main Camera", x, z, "MainCamera", player).AddComponent<Camera>();
		return player;
	}

	static GameObject Blackout(string name, bool on)
	{
		Camera blackout = Make(name, 0, 0).AddComponent<Camera>();
		blackout.backgroundColor = Color.black;
		blackout.enabled = on;
		return blackout.gameObject;
	}

	// Level 0: a room behind a trick wall, and a teleport into the instructions.
	static void Title()
	{
		// isTitle is not set here, so it keeps DeathScreen's own starting value; Death sets it to
		// false.
		DeathScreen title = Make("Title", 0, 30).AddComponent<DeathScreen>();
		title.navPoint = Make("TitleNavPoint", 0, 20);
		// Going north along x 0 from the origin lie RoomTrigger (z 6 to 10), the solid TrickWall
		// (z 11.5 to 12.5, x -5 to 5) and TeleportTrigger (z 22 to 26).
		Player(0, 0);
		TitleMgr manager = Make("TitleMgr", 0, 0).AddComponent<TitleMgr>();
		manager.gameObject.AddComponent<AudioSource>();
		manager.wallTrigger = Trigger("RoomTrigger", 0, 8, 4);
		manager.trickWall = Box(Make("TrickWall", 0, 12), 10, 1, false);
		manager.trickWall.AddComponent<MeshRenderer>();
		manager.teleportTrigger = Trigger("TeleportTrigger", 0, 24, 4);
		// The camera is enabled but its object is deactivated next, so the frame loop and all
		// lookups skip it until it is activated.
		manager.blackoutCam = Blackout("BlackoutCamera", true);
		manager.blackoutCam.SetActive(false);
		manager.lightsOnSFX = new AudioClip("lightsOn");
		manager.teleportSound = new AudioClip("teleport");
	}

	// Level 1: three pages of instructions.
	static void Instructions()
	{
		// No object here is tagged Player, so Program's walk and look commands report an error in
		// this level, as they do in Death.
		Make("Main Camera", 0, 0, "MainCamera").AddComponent<Camera>();
		Blackout("blackoutCamera", false);
		Shown("pressEnterToSkiptxt", "Untagged", "Press Enter To Skip", true);
		GameObject next = Shown("PressSpaceToContinue", "Untagged", "Press Space To Continue", false);
		next.AddComponent<Animator>().enabled = false;
		// The lines of a page share the page's name as their tag, so FindGameObjectsWithTag on
		// Instructions02 gets that page's three lines; all of them start hidden.
		Page("Instructions01", "Mouse: look around", "W A S D: move", "Space: trojan mode, unseen while it lasts", "E: infect");
		Page("Instructions02", "Guards catch what they see", "Servants run to tell the guards", "In trojan mode nobody sees you");
		Page("Instructions03", "Infect servants to slow the clock", "Infect the kernel to drop the firewall", "Then get out, fast");
		InstructionsMgr manager = Make("InstructionsMgr", 0, 0).AddComponent<InstructionsMgr>();
		manager.gameObject.AddComponent<AudioSource>();
		manager.spaceToContinue = next;
		manager.tickSound = new AudioClip("tick");
		manager.gameStartSound = new AudioClip("gameStart");
	}

	static void Page(string tag, params string[] lines)
	{
		for (int line = 0; line < lines.Length; line++)
			Shown(tag + "Line0" + (line + 1), tag, lines[line], false);
	}

	// Level 3: the death screen.
	static void Death()
	{
		DeathScreen death = Make("DeathScreen", 0, 0).AddComponent<DeathScreen>();
		death.isTitle = false;
		death.wooshSound = new AudioClip("woosh");
		death.gameObject.AddComponent<AudioSource>();
		death.gameObject.AddComponent<Animator>().enabled = false;
	}

	// Level 2: the game. The player starts at the origin facing +z; the kernel lies to the north-east,
	// the firewall and the way out to the north, servants to the south, a guard behind a wall to the
	// west and another to the south-east.
	static void Game()
	{
		GameObject body = Player(0, 0);
		Player player = body.AddComponent<Player>();
		body.AddComponent<MouseLook>();
		body.AddComponent<CharacterMotor>();
		body.AddComponent<AudioSource>();
		// This must follow Player(0, 0), because that call made the only object tagged MainCamera
		// in this level.
		GameObject view = GameObject.FindGameObjectWithTag("MainCamera");
		view.AddComponent<MouseLook>();
		view.AddComponent<GrayscaleEffect>().enabled = false;
		view.AddComponent<Bloom>().enabled = false;
		player.playerSound = Clips("trojanOn", "trojanOff", "caught", "kernelInfected", "go", "swoosh", "wakeUp", "winText", "win");
		player.HUDOverlays = new List<Material> { new Material("hudNormal"), new Material("hudCloaked"), new Material("hudInfect") };
		player.goTxt = Shown("GoText", "Untagged", "GO!", true);
		player.goTxt.AddComponent<DeleteAfter>();
		// It is deactivated once built, so it gets no Start or Update and no lookup finds it until
		// it is activated.
		player.goTxt.SetActive(false);
		player.winningText = new[] { Shown("WinText01", "Untagged", "KERNEL INFECTED", false), Shown("WinText02", "Untagged", "SYSTEM OWNED", false), Shown("WinText03", "Untagged", "WELL DONE", false) };
		player.winningParticles = Make("WinningParticles", 0, 80);
		player.winningParticles.AddComponent<ParticleSystem>();
		player.winningParticles.SetActive(false);
		// Engine.Prefab keeps this object out of the scene, so it never runs and Program cannot
		// name it; each Object.Instantiate copy keeps destroyAfter 3.
		player.deathParticles = Engine.Prefab("DeathParticles");
		player.deathParticles.AddComponent<ParticleSystem>();
		player.deathParticles.AddComponent<DeleteAfter>().destroyAfter = 3;
		Make("Music", 0, 0).AddComponent<AudioSource>();

		Shown("HUDOverlay", "hud_overlay", null, true).renderer.material = player.HUDOverlays[0];
		Shown("TrojanMeter", "trojanMeter", null, true);
		Shown("TrojanMeterBacking_HUD", "Untagged", null, true);
		Shown("MasterHUD", "masterHUD", null, true);
		Shown("TimeHud", "timeHud", "", true);
		Shown("TimeMultiplierHud", "TimemultiHud", "", true);
		Shown("RankWin", "Untagged", "", true);
		Shown("InfectionTimeWin", "Untagged", "", true);
		Shown("PressSpaceToPlayAgain", "Untagged", "press space to play again", false).AddComponent<Animator>().enabled = false;
		Blackout("BlackoutCamera", false);

		// CAM_LOOK_AT01 sits on the kernel at (40, 38), 18 north of CAM_GOTO01; CAM_LOOK_AT02 sits
		// on the firewall at z 60, 10 north of CAM_GOTO02; the Win pair lies past the win trigger
		// at z 70.
		Make("CAM_LOOK_AT03", 10, 20);
		Make("CAM_LOOK_AT04", 0, 30);
		Make("CAM_GOTO01", 40, 20);
		Make("CAM_LOOK_AT01", 40, 38);
		Make("CAM_GOTO02", 0, 50);
		Make("CAM_LOOK_AT02", 0, 60);
		Make("CAM_GOTOWin", 0, 75);
		Make("CAM_LOOK_ATWin", 0, 90);

		// The goal trigger spans x 35 to 45 and z 25 to 35, so the kernel at z 38 lies 3 past its
		// north edge.
		Box(Make("Goal", 40, 30, "goal"), 10, 10, true);
		GameObject kernel = Make("Kernel", 40, 38, "goalLookAt");
		kernel.AddComponent<MeshRenderer>();
		kernel.AddComponent<Goal_IsLookingAt>();
		Make("KernelFlare", 40, 38, "kernalFlare").AddComponent<ParticleSystem>();
		// The firewall is solid and spans x -15 to 15 at z 60, between the start and the win
		// trigger at z 70. Its particle objects are children, so they go inactive with it.
		GameObject firewall = Box(Make("Firewall", 0, 60, "firewall"), 30, 1, false);
		Make("FirewallParticles", 0, 60, "Untagged", firewall).AddComponent<ParticleSystem>();
		Make("FirewallEmitter", 0, 60, "Untagged", firewall).AddComponent<ParticleEmitter>();
		Trigger("Win", 0, 70, 4, "win");

		AC ac = Make("AC", 0, 0, "AC").AddComponent<AC>();
		// The screens below take this same instance as their third material.
		ac.redFloorTileMat = new Material("floorTileRed");
		ac.errorScreenMat = new Material("screenError");
		Make("MasterLight", 0, 0, "masterlight").AddComponent<Light>();
		for (int tile = 1; tile <= 6; tile++)
			Shown("FloorTile0" + tile, "floor", null, true).renderer.material = new Material("floorTile");
		for (int screen = 1; screen <= 3; screen++)
		{
			Shown("Screen0" + screen, "screen", null, true).AddComponent<ScreenScript>().screenMaterial = new List<Material> { new Material("screenCode"), new Material("screenData"), ac.errorScreenMat };
			Make("BinaryParticles0" + screen, 0, 0, "biParticle").AddComponent<ParticleSystem>();
		}

		// Route values are x, z pairs: Guard01 starts at (-30, 0) with three patrol points, and
		// Guard02 starts at (30, -30) with two.
		Guard("Guard01", -30, 0, -30, 20, -20, 10);
		Guard("Guard02", 30, -30, 50, -30);
		// The wall spans x -36.5 to -35.5 and z -5 to 25. It stands between the HideSpot at x -39
		// and each of Guard01's points, so its solid box blocks a Physics.Raycast between them.
		Box(Make("Wall01", -36, 10), 1, 30, false);
		Make("HideSpot", -39, 10);
		Make("Terminal01", 0, -20, "terminal");
		Make("Terminal02", 20, -15, "terminal");
		Make("Terminal03", -15, -25, "terminal");
		Make("Terminal04", 10, -40, "terminal");
		GameObject ragdoll = Engine.Prefab("RagServant");
		ragdoll.AddComponent<Rigidbody>();
		Servant("Servant01", 10, -20, ragdoll);
		Servant("Servant02", -10, -25, ragdoll);
		Make("WatcherEye", 10, 10).AddComponent<Test_Look_At_Player>();
	}

	static void Guard(string name, params float[] route)
	{
		// Each step reads route[point + 1], so the route needs an even count; its first pair is
		// the start.
		GameObject body = Box(Make(name, route[0], route[1], "guard"), 1, 1, true);
		Guard guard = body.AddComponent<Guard>();
		body.AddComponent<NavMeshAgent>();
		body.AddComponent<AudioSource>();
		body.AddComponent<Light>().color = Color.green;
		// From Guard01's start at x -30, the 20 by 20 sight box reaches x -40, past the HideSpot.
		// It overlaps the guard's own body box, so Engine's trigger pass sends OnTriggerEnter
		// between those two as well.
		Box(Make(name + "Sight", route[0], route[1], "Untagged", body), 20, 20, true).AddComponent<GuardTrigger>();
		for (int point = 0; point < route.Length; point += 2)
			guard.patrolPoints.Add(Make(name + "Point0" + (point / 2 + 1), route[point], route[point + 1]));
		guard.enemySounds = Clips("guardStep", "guardScan", "guardHum", "guardPursue", "guardAlerted", "guardGiveUp");
	}

	static void Servant(string name, float x, float z, GameObject ragdoll)
	{
		GameObject body = Box(Make(name, x, z, "servant"), 1, 1, true);
		Servant servant = body.AddComponent<Servant>();
		body.AddComponent<NavMeshAgent>();
		body.AddComponent<AudioSource>();
		// A servant sees over 16 by 16, less than a guard's 20 by 20.
		Box(Make(name + "Sight", x, z, "Untagged", body), 16, 16, true).AddComponent<GuardTrigger>();
		Box(Make(name + "Infection", x, z, "infectionTrigger", body), 3, 3, true).AddComponent<InfectionTrigger>();
		servant.servantSounds = Clips("servantSpotted", "servantReported");
		servant.ragServantModel = ragdoll;
	}
}
