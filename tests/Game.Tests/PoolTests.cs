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
		Assert.Equal(-100f, shown.transform.position.y, 3);

		UnityHost.StepSeconds(6f);
		Assert.False(shown.gameObject.activeSelf);

		GameController.Instance.GrantooNotify("Second");
		UnityHost.Step();
		Assert.True(shown.gameObject.activeSelf);
		Assert.Equal("Second", shown.TextInfo.text);
		Assert.Single(Object.FindObjectsOfType(typeof(TrophieAnimation)));
	}
}
