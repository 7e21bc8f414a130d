/*
 * Draws the player's health as a bar whose x scale shrinks with each hit. Hit and point counts are
 * kept in static fields, so any code can damage or heal the bar without holding a reference to it.
 * Start reads the full width and position of the bar and takes the hit allowance from the current
 * GainHealth power-up level. It then either fills the bar or reapplies the damage saved from a
 * restored run. Only one bar can be live at a time, because Awake overwrites the shared transform.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

    private static float MaxWidth;
    private static float MaxXPos;

    private static float DamageRate;

    private static Transform myTransform;

	private static int mNHits;
    public CarPowerUps pups;

    private static int maxPoints;
    private static int healthPoints;

    void Awake() {
        myTransform = transform;
    }
    void Start() {
        // The scale at Start counts as full health, so the bar must begin at full width.
        MaxWidth = transform.localScale.x;
        MaxXPos = transform.localPosition.x;
        maxPoints = pups.PowerUpLevelDefs[GameController.Instance.GPlayData.GetLevelForPowerUp(PowerUpType.GainHealth)].HitsResistance;
        SetDamageRate(maxPoints);

		Debug.Log("HEATH " + GameController.Instance.NeedToRestoreDataToInGame());
		if ( GameController.Instance.NeedToRestoreDataToInGame() )
        {
            myTransform.localScale = new Vector3(MaxWidth, myTransform.localScale.y, myTransform.localScale.z);
			myTransform.localPosition = new Vector3(MaxXPos, myTransform.localPosition.y, myTransform.localPosition.z);

			// When a run is being restored, the bar starts full with no hits and then the saved
			// damage is applied to it.
			mNHits = 0;
			ApplyDamage(GameController.Instance.mInGameData.mHP);
            healthPoints = maxPoints - GameController.Instance.mInGameData.mHP;
        }
        else
        {
            Re_set();
        }
    }
    private static void AddHealthPoints(float amount) {
        // Half of each change goes into position, so with a centred pivot one edge of the bar
        // stays put while the other edge moves.
        myTransform.localScale += Vector3.right * amount;

        if (myTransform.localScale.x > MaxWidth) {
            myTransform.localScale = new Vector3(MaxWidth, myTransform.localScale.y, myTransform.localScale.z);
            myTransform.localPosition = new Vector3(MaxXPos, myTransform.localPosition.y, myTransform.localPosition.z);
        } else if (myTransform.localScale.x < 0) {
            myTransform.localScale = new Vector3(0, myTransform.localScale.y, myTransform.localScale.z);
            // At zero width the bar sits at MaxXPos minus half of MaxWidth, which is the edge that
            // stays fixed.
            myTransform.localPosition = new Vector3(MaxXPos - MaxWidth * 0.5f, myTransform.localPosition.y, myTransform.localPosition.z);
        } else 
            myTransform.localPosition += Vector3.right * amount * 0.5f;
        
    }


    private static void SubtractHealthPoints(float amount) {
        AddHealthPoints(-amount);
    }

    public static void SetDamageRate(float maxPoints) {
        // Width lost per hit: a full width of 2 with 4 hit points gives 0.5 per hit.
        DamageRate = MaxWidth / maxPoints;
    }

    public static void ApplyDamage(int nHits) {
        SubtractHealthPoints(DamageRate * nHits);
		mNHits += nHits;
        // The point count stops at zero, while the hit count keeps growing.
        healthPoints = Mathf.Max(healthPoints - nHits, 0);
    }

    public static void GainHealth() {
        AddHealthPoints(DamageRate);
        // A regained point takes back one hit, so a saved run restores the health the car has.
        if (mNHits > 0) {
            mNHits--;
            healthPoints++;
        }
    }

    public static void Re_set() {
		myTransform.localScale = new Vector3(MaxWidth, myTransform.localScale.y, myTransform.localScale.z);
        myTransform.localPosition = new Vector3(MaxXPos, myTransform.localPosition.y, myTransform.localPosition.z);
		mNHits = 0;
        healthPoints = maxPoints;
	}

	
	public static int GetNHits()
	{
		return mNHits;
	}

    public static int GetMaxHealthPoints()
    {
        return maxPoints;
    }

    public static int GetHealthPoints()
    {
        return healthPoints;
    }

	

}
