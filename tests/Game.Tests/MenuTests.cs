using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	PupEdadControl AgePopUp(out Camera cam, out Transform age, out Transform ok)
	{
		using (UnityHost.Scene())
		{
			cam = Scene.MainCamera();
			var popUp = new GameObject("PupEdad").AddComponent<PupEdadControl>();
			age = Scene.Button("Edad", 0f, 1f);
			popUp.Edad = age.gameObject.AddComponent<TextMesh>();
			ok = Scene.Button("Continue", 0f, -2f);
			return popUp;
		}
	}

	[Theory]
	[InlineData("21", true)]
	[InlineData("9", false)]
	public void AgePopUpTurnsRecordingOnFromThirteenAndOffBelow(string typed, bool recording)
	{
		GameController.Instance.GPlayData.SetEveryPlayToInactive();
		PupEdadControl popUp = AgePopUp(out Camera cam, out Transform age, out Transform ok);
		UnityHost.Step();

		Scene.Tap(cam, ok);
		UnityHost.Step(3);
		Assert.True(popUp != null);

		Scene.Tap(cam, age);
		UnityHost.Step(2);
		UnityHost.Type(typed);
		UnityHost.Step();
		Assert.Equal(typed, popUp.Edad.text);

		Scene.Tap(cam, ok);
		UnityHost.Step(3);
		Assert.True(popUp == null);
		Assert.Equal(recording, GameController.Instance.GPlayData.GetEveryPlayActive());
		Assert.True(GameController.Instance.GPlayData.HasShownEdadPopUp());
	}
}
