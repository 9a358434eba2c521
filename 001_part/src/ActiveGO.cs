/*
 * Caches the parent's PlayerInputs and frees memory on start, logs memory use when E is pressed,
 * and enables the audio of layer-9 objects inside its trigger.
 */
using UnityEngine;

public class ActiveGO : MonoBehaviour {
    
    
	public int id;
	PlayerInputs pi;
	// Use this for initialization
	void Start () {
		// A parent transform is required; if the parent has no PlayerInputs, pi stays null and
		// OnTriggerStay treats that as not looking left.
		pi = transform.parent.GetComponent<PlayerInputs>();
		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		
		
		

	}
	
	// Update is called once per frame
	void Update () {
		CleanUp();
		
		if(Input.GetKeyDown(KeyCode.E))
        {
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            Debug.Log("Entra a stats");
			// GetTotalMemory(true) collects first, and dividing by 1048576 (2^20) gives whole
			// megabytes, so 3,500,000 bytes logs as 3.
			Debug.Log("SCRIPTS Memory Impact:" + System.GC.GetTotalMemory(true) / 1048576L + " MB");
			float SoundSize = 0;
			float TextureSize = 0;
			float MeshSize = 0;

			Object[] oTextures = Resources.FindObjectsOfTypeAll(typeof(Texture));
			Object[] oAudio = Resources.FindObjectsOfTypeAll(typeof(AudioClip));
			Object[] oMeshes = Resources.FindObjectsOfTypeAll(typeof(Mesh));

		
			
			for (int i = 0; i < oTextures.Length; i++)
				TextureSize += Profiler.GetRuntimeMemorySize(oTextures[i]);
			for (int i = 0; i < oAudio.Length; i++)
				SoundSize += Profiler.GetRuntimeMemorySize(oAudio[i]);
			for (int i = 0; i < oMeshes.Length; i++)
				MeshSize += Profiler.GetRuntimeMemorySize(oMeshes[i]);

			Debug.Log("AUDIO Memory Impact:" + SoundSize.ToString("#,##0"));
			Debug.Log("MESHES Memory Impact:" + MeshSize.ToString("#,##0"));
			Debug.Log("TEXTURES Memory Impact:" + TextureSize.ToString("#,##0"));

			// The division by 1024 reports kilobytes and is done in integers before the value
			// becomes a float.
			float mem = Profiler.usedHeapSize / 1024;
			Debug.Log("Total usedHeapSize:" +  mem);
			
        }
	}
	
	void CleanUp() {

	}
	
	
	void OnTriggerStay(Collider obj) {

		// A trigger with id 1 passes false when the player looks left and true otherwise; any
		// other id passes the opposite.
		if(id==1){

			if(pi && pi.lookingDirection=="left") {
				activeObj (obj.gameObject,false);
			}
			else {
				activeObj (obj.gameObject,true);
			}

		}else{
		
		
			if(pi && pi.lookingDirection=="left"){

				activeObj (obj.gameObject,true);
			}else{

				activeObj (obj.gameObject,false);

			}
		}
	}
	
	
	
	/// <summary>
	/// Only layer-9 objects are affected, and for them the audio component is enabled whatever flag
	/// OnTriggerStay passes, because sw is set to true on entry.
	/// </summary>
	void activeObj (GameObject obj, bool sw){
		sw=true;
		if(obj.layer == 9) {
			
			
			
			MonoBehaviour[] c = obj.GetComponents<MonoBehaviour>();
			if (c.Length > 0) {
				foreach (MonoBehaviour mb in c) {
					
				}
			}	
			obj.audio.enabled = true;
		}
	}
	
	
	
}
