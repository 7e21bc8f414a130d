/*
 * Writes inspector-set debug values into GameController.Instance.GPlayData during Awake: the
 * cables flag, the charge count, and a stock and a level for each of seven power-up types.
 * PowerUpsValues is a serializable holder of seven per-power-up integers, used once for stock
 * counts and once for levels. Because the writes happen in Awake, GameController.Instance must
 * already exist by then.
 */
using UnityEngine;

public class DebugPanel : MonoBehaviour {

	//THIS IS JUST A STRUCT IN ORDER TO MAKE VARIABLES VISIBLE
	public PowerUpsValues PowerUpsQuantity;
	public PowerUpsValues PowerUpsLevels;
	public bool UseThisInformation = true;
	public int nCharges = 3;
	public bool HasCables = true;
	void Awake() {
		// When this is false nothing is written, and the gameplay data keeps whatever it already
		// had.
		if(!UseThisInformation) 
			return;
		
		// A false HasCables makes no call at all, so it does not clear cables already bought.
		if(HasCables)
			GameController.Instance.GPlayData.PlayerBoughtCables();

		//CHARGES
		GameController.Instance.GPlayData.SetNumberOfCharges(nCharges);
		
		GameController.Instance.GPlayData.SetStockForPowerUp(PowerUpType.AvoidObs, PowerUpsQuantity.nAutoMorph);
		GameController.Instance.GPlayData.SetStockForPowerUp(PowerUpType.GainHealth, PowerUpsQuantity.nHealth);
		GameController.Instance.GPlayData.SetStockForPowerUp(PowerUpType.Ghost, PowerUpsQuantity.nGhost);
		GameController.Instance.GPlayData.SetStockForPowerUp(PowerUpType.Horn, PowerUpsQuantity.nHorn);
		GameController.Instance.GPlayData.SetStockForPowerUp(PowerUpType.Magnet, PowerUpsQuantity.nMagnet);
		GameController.Instance.GPlayData.SetStockForPowerUp(PowerUpType.SlowDown, PowerUpsQuantity.nSlowTime);
		GameController.Instance.GPlayData.SetStockForPowerUp(PowerUpType.TurboBumper, PowerUpsQuantity.nTurbo);
		
		GameController.Instance.GPlayData.SetLevelForPowerUp(PowerUpType.AvoidObs, PowerUpsLevels.nAutoMorph);
		// The health level is capped at 2, so the default 10 becomes 2, while 0 or 1 pass through
		// unchanged.
		GameController.Instance.GPlayData.SetLevelForPowerUp(PowerUpType.GainHealth, (PowerUpsLevels.nHealth > 2) ? 2 : PowerUpsLevels.nHealth);
		GameController.Instance.GPlayData.SetLevelForPowerUp(PowerUpType.Ghost, PowerUpsLevels.nGhost);
		GameController.Instance.GPlayData.SetLevelForPowerUp(PowerUpType.Horn, PowerUpsLevels.nHorn);
		GameController.Instance.GPlayData.SetLevelForPowerUp(PowerUpType.Magnet, PowerUpsLevels.nMagnet);
		GameController.Instance.GPlayData.SetLevelForPowerUp(PowerUpType.SlowDown, PowerUpsLevels.nSlowTime);
		GameController.Instance.GPlayData.SetLevelForPowerUp(PowerUpType.TurboBumper, PowerUpsLevels.nTurbo);
	}
}

//THIS IS ONLY USED TO DEBUG!
[System.Serializable]
public class PowerUpsValues {
	/// <summary>
	/// Every field defaults to 10, so stocks and levels are all 10 unless changed in the inspector.
	/// </summary>
	public int nTurbo = 10;
	public int nAutoMorph = 10;
	public int nSlowTime = 10;
	public int nHorn = 10;
	public int nMagnet = 10;
	public int nHealth = 10;
	public int nGhost = 10;
}
