/*
 * Inspector entry for a group: its type picks the Resources folder and nEnv the prefab count.
 */
using UnityEngine;
using System;

[Serializable]
public class GroupOfEnvironments{
	public EnvGroupType GroupType;
	
	public int nEnv;
	
	public CurveAttributes cProps;
}
