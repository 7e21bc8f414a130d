/*
 * Shows textures[0] while sound is on and textures[1] while it is off. It follows the SoundON and
 * SoundOFF events while enabled and applies the current state each time it is enabled. It draws on
 * a GUITexture when one exists, and otherwise on the renderer's material.
 */
using UnityEngine;

public class SoundTextSwap : MonoBehaviour {

	public Texture2D[] textures;

	void OnEnable(){
		GameEventsManager.addListener(GameEvents.SoundON, new Callback(SwapTextureON));
		GameEventsManager.addListener(GameEvents.SoundOFF, new Callback(SwapTextureOFF));
		if(GameAudioControl.GetSoundState()) SwapTextureON();
		else SwapTextureOFF();
	}
	
	void OnDisable(){
		GameEventsManager.removeListener(GameEvents.SoundON, new Callback(SwapTextureON));
		GameEventsManager.removeListener(GameEvents.SoundOFF, new Callback(SwapTextureOFF));
	}
	
	void SwapTextureON(){
		// Reading renderer.material gives this object its own copy of the material, so other
		// objects that share the material are left unchanged.
		if( guiTexture == null ) renderer.material.mainTexture = textures[0];
		else	guiTexture.texture = textures[0];
	}
	
	void SwapTextureOFF(){
		if( guiTexture == null ) renderer.material.mainTexture = textures[1];
		else guiTexture.texture = textures[1];
	}

}
