using UnityEngine;

//These types must be ordered
public enum EnvGroupType
{
	/// <summary>
	/// Values run by position: streets is 0, tutorial 7, country_2 11.
	/// </summary>
	streets,
	streets_2,
	subways,
	trollie,
	trollie_2,
	downtown,
	downtown_2,
	tutorial,
	beach,
	beach_2,
	country,
	country_2
}
