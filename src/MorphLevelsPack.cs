/*
 * Groups one morph type's VirtualGoods by upgrade level, with a display name; AddMorphLevel throws
 * on a repeated level because it uses Dictionary.Add.
 */
using UnityEngine;
using System.Collections.Generic;
using Welderex;

public class MorphLevelsPack
{
	public MorphStateType mType;
	public string MorphName;
	public Dictionary<int, VirtualGood> vgLevels;
	
	public VirtualGood UpgradeVG;
	
	public MorphLevelsPack( MorphStateType type  )
	{
		mType = type;
		vgLevels = new Dictionary<int, VirtualGood>();
		
	}
	
	public void AddMorphLevel( int level, VirtualGood v )
	{
		vgLevels.Add( level, v);
	}
	
	public void SetName( string nme )
	{
		MorphName = nme;
	}
}
