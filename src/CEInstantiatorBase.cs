/*
 * Shared contract for normal and tutorial placement: one method chooses the next pair, and the
 * other places a given pair, as a restored run does.
 */
using UnityEngine;

public abstract class CEInstantiatorBase{
	public abstract GameObject InstantiateNextEnvironment(ERotType srtype, Transform relativeEnvironment, ref CEActiveGroup Group, bool isNewGroup);
	public abstract GameObject InstantiateNextEnvironment_Specific(ERotType srtype, Transform relativeEnvironment, ref CEActiveGroup Group, bool isNewGroup, int EnvID, int SectorID);
}
