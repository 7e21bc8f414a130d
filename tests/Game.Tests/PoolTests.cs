/*
 * Tests objects that are reused from pools. The trophy pop-up from GrantooNotify is hidden after
 * its time and then reused, with new text, for the next notice. A recycled sector's pooled objects
 * go back to ObjectPoolManager, and the sector is destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PoolTests : GameTest
{
	[Fact]
	public void TrophiesReuseThePooledPopUpOnceItIsReturned()
	{
		GameController.Instance.GrantooNotify("First");
		UnityHost.Step();
		var shown = Object.FindObjectOfType<TrophieAnimation>();
		Assert.Equal("First", shown.TextInfo.text);
		UnityHost.StepSeconds(1.1f);
		// After 1.1 seconds the pop-up has reached y -100. After six more seconds it is inactive
		// but not destroyed.
		Assert.Equal(-100f, shown.transform.position.y, 3);

		UnityHost.StepSeconds(6f);
		Assert.False(shown.gameObject.activeSelf);

		GameController.Instance.GrantooNotify("Second");
		UnityHost.Step();
		Assert.True(shown.gameObject.activeSelf);
		Assert.Equal("Second", shown.TextInfo.text);
		Assert.Single(Object.FindObjectsOfType(typeof(TrophieAnimation)));
	}

	[Fact]
	public void ARecycledSectorsObjectsStayWithThePoolAndOneTakenAgainComesBackFree()
	{
		GameObject prefab;
		using (UnityHost.Assets()) prefab = new GameObject("CrateTruck");
		var obstacles = new GameObject("Obstacles").AddComponent<ObstacleManager>();
		Transform sector = new GameObject("MySector").transform;
		Transform holder = new GameObject("TempChild").transform;
		holder.parent = sector;
		// Both objects come from the pool and are parented two levels below the sector, under
		// TempChild.
		GameObject first = ObjectPoolManager.CreatePooled(prefab, Vector3.zero, Quaternion.identity);
		GameObject second = ObjectPoolManager.CreatePooled(prefab, Vector3.zero, Quaternion.identity);
		first.transform.parent = second.transform.parent = holder;

		// The recycled objects return to the pool at once: the next CreatePooled hands back first,
		// with no parent.
		obstacles.RecycleSector(sector);
		Assert.Same(first, ObjectPoolManager.CreatePooled(prefab, Vector3.one, Quaternion.identity));
		Assert.Null(first.transform.parent);
		// The sector is destroyed after a frame. First stays active because it was taken again,
		// while second stays inactive under the pool manager.
		UnityHost.Step();
		Assert.True(sector == null);
		Assert.True(first != null && first.activeSelf);
		Assert.True(second != null && !second.activeSelf);
		Assert.Same(ObjectPoolManager.Instance.transform, second.transform.parent);
	}
}
