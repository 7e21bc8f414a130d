using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static GameObject[] Pieces(Run run)
	{
		return run.level.GetComponentsInChildren<ESpecification>().Select(e => e.gameObject).OrderBy(p => p.transform.position.z).ToArray();
	}

	[Fact]
	public void PiecesAreRecycledBehindAndChainedAheadAndTheWorldMovesBackToTheOrigin()
	{
		Run run = RunTests.Streets();
		UnityHost.Step(2);
		Assert.Equal(new[] { 0f, 100f }, Pieces(run).Select(p => p.transform.position.z));
		Assert.True(run.start.gameObject.activeSelf);
		Assert.Single(run.level.GetComponentsInChildren<Obstacle>().Where(o => o.transform.position.z == 80f));
		run.Start();

		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 115f));
		UnityHost.Step(5);
		Assert.Equal(new[] { 100f, 200f }, Pieces(run).Select(p => p.transform.position.z));
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 205f));
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z < 50f, 20));
		UnityHost.StepSeconds(0.1f);
		Assert.Equal(new[] { 0f, 100f }, Pieces(run).Select(p => p.transform.position.z));
		Assert.All(Pieces(run), p => Assert.Equal(2, p.transform.Find("Sector/MySector").GetComponentsInChildren<Bonus>().Length));
	}

	[Fact]
	public void ACornerBuildsBothBranchesAndTheTurnKeepsTheChosenOne()
	{
		GameController.Instance.GPlayData.SetToShownTutorial();
		Run.Piece(EnvGroupType.streets, 1, false, 1, 2);
		Run.Piece(EnvGroupType.streets, 2, true, 1, 2);
		Run.Sector(1, ObsDescType.BnLine1D, 40f);
		Run.Sector(2, ObsDescType.BnLine1D, 60f);
		Run.Descriptor(ObsDescType.BnLine1D, (InteractiveObjType.Banana, new Vector3(4.2f, 1f, 0f)));
		Run.Objects();
		Run run = Run.Place((EnvGroupType.streets, 2));
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.controller.IsControlType(ControlType.OnTurn)));
		GameObject corner = Pieces(run).Last(p => p.transform.position.z < run.car.transform.position.z);
		Vector3 anchor = corner.transform.position + new Vector3(0f, 0f, 100f);
		GameObject left = Pieces(run).Single(p => p.transform.position == anchor + new Vector3(-50f, 0f, 0f));
		GameObject right = Pieces(run).Single(p => p.transform.position == anchor + new Vector3(50f, 0f, 0f));

		using (var heard = new RunTests.Heard())
		{
			Run.Swipe(-200f, 0f);
			Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.normal) && run.car.controller.IsControllable()));
			Assert.Equal(new[] { "PCornerTurn left" }, heard.events);
		}
		Assert.Equal(3, run.car.GetHealthPoints());
		Assert.Equal(Vector3.zero, left.transform.position);
		Assert.Same(run.level.transform, left.transform.parent);
		Assert.Null(right.transform.parent);
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 15f));
		UnityHost.StepSeconds(0.5f);
		Assert.Equal(new[] { 0f, 100f }, Pieces(run).Select(p => p.transform.position.z));
		Assert.Same(left, Pieces(run)[0]);
	}
}
