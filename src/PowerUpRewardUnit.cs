/*
 * Shows one power-up reward. It loads Materials/<type> for the icon, writes either "Upgrade to
 * level N" or "x N", and destroys itself once HookReward.goOff is set.
 */
using UnityEngine;
using System;

public class PowerUpRewardUnit : MonoBehaviour {
	public Transform iconPlane;
	public TextMesh reward3DText;
	
	public PowerUpType type = PowerUpType.Magnet;
	public int quantity_or_level = 1;
	public bool IsUpgrade;
	
	public void UpdateUI()
	{
		Material IconMat = Resources.Load("Materials/" + type.ToString()) as Material;
		
		iconPlane.renderer.material = IconMat;
		reward3DText.text = IsUpgrade ? "Upgrade" + Environment.NewLine + "to level " + quantity_or_level.ToString() : "x " + quantity_or_level.ToString();
	}
	
	void Update()
	{
		if(HookReward.goOff)
			Destroy(gameObject);
	}
	
}
