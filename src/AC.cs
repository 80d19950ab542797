/*
 * Once changeWorld is true and two seconds have passed, this turns the scene red step by step.
 * Every frame it makes tagged particle systems emit red, and eases the camera background to black,
 * the fog to fogRecolor and the master light to red. Every 0.2 s it moves one more floor tile to
 * the red material and one more screen to imageSelection 2. Start caches the tagged objects and
 * their last indices, and Update re-collects the particles each frame so newly spawned ones are
 * included.
 */
using UnityEngine;

public class AC : MonoBehaviour {

	private GameObject masterLighting;
	private GameObject[] floorTiles;
	public Material redFloorTileMat;
	private float timer01;
	private float timerThresh01 = 2.0f;

	private float timer02;
	private float timerThresh02 = 0.2f;

	public bool changeWorld;
	private Color fogRecolor = new Color32(30, 16, 16, 1);

	private GameObject[] screens;

	public Material errorScreenMat;

	private int floorSize;
	private int screenSize;

	private int iteration;
	private int screenIteration;

	private GameObject cameraRef;

	private GameObject[] binaryParticles;

	void Start () 
	{
		masterLighting = GameObject.FindGameObjectWithTag("masterlight");

		floorTiles = GameObject.FindGameObjectsWithTag("floor");
		screens = GameObject.FindGameObjectsWithTag("screen");

		binaryParticles = GameObject.FindGameObjectsWithTag ("biParticle");

		// Last valid index, so the step counters stop on the final element instead of running past
		// it.
		screenSize = screens.Length - 1;
		floorSize = floorTiles.Length - 1;

		cameraRef = GameObject.FindGameObjectWithTag ("MainCamera");
	}

	void Update () 
	{
		binaryParticles = GameObject.FindGameObjectsWithTag ("biParticle");

		if(changeWorld == true)
		{
			timer01 += Time.deltaTime;

			if(timer01 >= timerThresh01)
			{
				foreach(GameObject biParticle in binaryParticles)
				{
					biParticle.GetComponent<ParticleSystem>().startColor = Color.red;
				}

				// Lerping from the current value by a deltaTime fraction each frame eases toward
				// the target and slows as it gets close, rather than fading over a fixed time.
				cameraRef.GetComponent<Camera>().backgroundColor = Color.Lerp(cameraRef.GetComponent<Camera>().backgroundColor, Color.black, Time.deltaTime * 2.0f);

				RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, fogRecolor, Time.deltaTime * 5.0f);

				masterLighting.GetComponent<Light>().color = Color.Lerp(masterLighting.GetComponent<Light>().color, Color.red, Time.deltaTime * 5.0f);

				// The indices advance by one every 0.2s.
				timer02 += Time.deltaTime;

				if(timer02 >= timerThresh02 && iteration < floorSize)
				{
					iteration += 1;
				}

				if(timer02 >= timerThresh02 && screenIteration < screenSize)
				{
					screenIteration += 1;
				}

				if(timer02 >= timerThresh02)
				{
					timer02 = 0;
				}

				// Only the current index is assigned each frame, and earlier tiles keep their red
				// material. Tile 0 turns red at once, tile 5 about 1 s after the threshold (5 ×
				// 0.2 s).
				floorTiles[iteration].renderer.material = redFloorTileMat;
				screens[screenIteration].GetComponent<ScreenScript>().imageSelection = 2;

			}
		}
	}
}
