using UnityEngine;

//This class encapsulates the main Car parts
[System.Serializable]public class CarParts
{
	public Transform Engine;
	public Transform Button;
	//Power Up Dependant parts
	public Transform TopStars;
	public Transform BumperHolder;
	public Transform HornMagnet;
	
	public SkinnedMeshRenderer[] RenderingObjects;
	
	//Spinners
	public Transform CoinsFX;
	public Transform ButtonFX;
}
