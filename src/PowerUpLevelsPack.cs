/*
 * Groups one power-up type's VirtualGoods by upgrade level, with a display name; AddPowerUpLevel
 * throws on a repeated level because it uses Dictionary.Add.
 */
using UnityEngine;
using System.Collections.Generic;
using Welderex;

public class PowerUpLevelsPack
{
	public PowerUpType pType;
	public string PowerUpName;
	public Dictionary<int, VirtualGood> vgLevels;
	
	public PowerUpLevelsPack( PowerUpType type  )
	{
		pType = type;
		vgLevels = new Dictionary<int, VirtualGood>();
		
	}
	
	public void AddPowerUpLevel( int level, VirtualGood v )
	{
		vgLevels.Add( level, v);
	}
	
	public void SetName( string nme )
	{
		PowerUpName = nme;
	}
}
