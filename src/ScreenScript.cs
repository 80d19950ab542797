using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Flickers a screen between materials 0 and 1 at random intervals; error screens stay on material
/// 2.
/// </summary>
public class ScreenScript : MonoBehaviour {
	
	
	public List<Material> screenMaterial = new List<Material>();
	public bool isErrorMaterial;
	private float timer;
	private float changeTime;
	public int imageSelection;

	// Use this for initialization
	void Start () {
		// Reseeds the shared Unity random generator from the clock and this instance's id, so screens
		// started together differ; every instance calling this reseeds it for all scripts.
		Random.seed = (int)System.DateTime.UtcNow.ToBinary() + GetInstanceID();
		changeTime = Random.Range(.2f, 3f);
		gameObject.renderer.material = screenMaterial[0];
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!isErrorMaterial){
		
			timer+=Time.deltaTime;
			if(timer >= changeTime) {
				switch (imageSelection) {
					case 0:
					
					gameObject.renderer.material = screenMaterial[0];
					imageSelection = 1;
					timer = 0;
					changeTime = Random.Range(.2f, 3f);
					break;
				
					case 1:
					
					gameObject.renderer.material = screenMaterial[1];
					imageSelection = 0;
					timer = 0;
					changeTime = Random.Range(.2f, 3f);
					break;
					
					// Reached once AC sets imageSelection to 2 as the world changes, and it then
					// stays on that material.
					case 2:
					
					gameObject.renderer.material = screenMaterial[2];
					break;
			
				}
			}
		}	
		if(isErrorMaterial){
			
			gameObject.renderer.material = screenMaterial[2];
		}
	}
}
