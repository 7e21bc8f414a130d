/*
 * Tests of how a run's level places pieces: each piece carries an ESpecification, and Pieces lists
 * them by z so positions and names can be checked. Tests declare pieces, sectors and descriptors
 * through Run, place environment groups with Run.Place, then step until the car passes a distance.
 * They check that pieces behind are recycled, the next ones are chained 100 units ahead, and the
 * world shifts back near the origin after about 200. Group changes are driven by mileage, corners,
 * subway triggers and the tutorial.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static GameObject[] Pieces(Run run)
	{
		// Sorted by z, so index 0 is the piece nearest the start.
		return run.level.GetComponentsInChildren<ESpecification>().Select(e => e.gameObject).OrderBy(p => p.transform.position.z).ToArray();
	}

	[Fact]
	public void PiecesAreRecycledBehindAndChainedAheadAndTheWorldMovesBackToTheOrigin()
	{
		Run run = RunTests.Streets();
		UnityHost.Step(2);
		// Before the start two pieces sit at z 0 and 100, with exactly one obstacle at z 80.
		Assert.Equal(new[] { 0f, 100f }, Pieces(run).Select(p => p.transform.position.z));
		Assert.True(run.start.gameObject.activeSelf);
		Assert.Single(run.level.GetComponentsInChildren<Obstacle>(), o => o.transform.position.z == 80f);
		run.Start();

		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 115f));
		UnityHost.Step(5);
		// Past z 115 the piece at 0 has gone and a new one is chained at 200.
		Assert.Equal(new[] { 100f, 200f }, Pieces(run).Select(p => p.transform.position.z));
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 205f));
		// Past 205 the car must be back below z 50 within 20 steps, the world having moved back,
		// and the pieces return to 0 and 100, each still with its two Bonus objects.
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z < 50f, 20));
		UnityHost.StepSeconds(0.1f);
		Assert.Equal(new[] { 0f, 100f }, Pieces(run).Select(p => p.transform.position.z));
		Assert.All(Pieces(run), p => Assert.Equal(2, p.transform.Find("Sector/MySector").GetComponentsInChildren<Bonus>().Length));
	}

	[Fact]
	public void AGroupOfOnePiecePlacesItAgainWhileItsPairsRefill()
	{
		GameController.Instance.GPlayData.SetToShownTutorial();
		Run.Streets(1);
		Run run = Run.Place((EnvGroupType.streets, 1));
		UnityHost.Step(2);
		// With a single streets piece, both slots hold streets_1.
		Assert.Equal(new[] { "streets_1", "streets_1" }, Names(run));
	}

	[Fact]
	public void ACornerBuildsBothBranchesTheTurnKeepsTheChosenOneAndANewGroupStartsWithItsFirstPiece()
	{
		GameController.Instance.GPlayData.SetToShownTutorial();
		// The corner has one sector, so once it is used the branches and the pieces after them are straight.
		Run.Piece(EnvGroupType.streets, 1, false, Enumerable.Repeat(1, 10).ToArray());
		Run.Piece(EnvGroupType.streets, 2, true, 2);
		for (int i = 1; i <= 5; i++) Run.Piece(EnvGroupType.trollie, i, false, 1);
		Run.Sector(1, ObsDescType.BnLine1D, 40f);
		Run.Sector(2, ObsDescType.BnLine1D, 60f);
		Run.Descriptor(ObsDescType.BnLine1D, (InteractiveObjType.Banana, new Vector3(4.2f, 1f, 0f)));
		Run.Objects();
		Run run = Run.Place((EnvGroupType.streets, 2), (EnvGroupType.trollie, 5));
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.controller.IsControlType(ControlType.OnTurn)));
		// Mileage 0 lets the group change as soon as the corner allows it.
		run.level.MilleageForGroupChange = 0;
		GameObject corner = Pieces(run).Last(p => p.transform.position.z < run.car.transform.position.z);
		// The branches hang 100 ahead of the corner, 50 to its left and to its right.
		Vector3 anchor = corner.transform.position + new Vector3(0f, 0f, 100f);
		GameObject left = Pieces(run).Single(p => p.transform.position == anchor + new Vector3(-50f, 0f, 0f));
		GameObject right = Pieces(run).Single(p => p.transform.position == anchor + new Vector3(50f, 0f, 0f));

		using (var heard = new RunTests.Heard())
		{
			// A leftward swipe of 200 takes the left branch, and the turn event names that side.
			Run.Swipe(-200f, 0f);
			Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.normal) && run.car.controller.IsControllable()));
			Assert.Equal(new[] { "PCornerTurn left" }, heard.events);
		}
		// The turn costs no health; the left branch moves to the origin under the level and the
		// right one is detached.
		Assert.Equal(3, run.car.GetHealthPoints());
		Assert.Equal(Vector3.zero, left.transform.position);
		Assert.Same(run.level.transform, left.transform.parent);
		Assert.Null(right.transform.parent);
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 15f));
		Assert.True(UnityHost.StepUntil(() => Pieces(run).Length == 2));
		Assert.Equal(new[] { 0f, 100f }, Pieces(run).Select(p => p.transform.position.z));
		Assert.Same(left, Pieces(run)[0]);
		// Once two pieces remain, the kept branch comes first and the next piece is trollie_1, the
		// first of the new group.
		Assert.Equal("trollie_1", Names(run)[1]);
	}

	static string[] Names(Run run)
	{
		return Pieces(run).Select(p => p.name.Replace("(Clone)", "")).ToArray();
	}

	[Fact]
	public void TheGroupChangesWithDistanceOnceTheNewGroupIsLoadedAndTheOldOneIsFreed()
	{
		Run.Piece(EnvGroupType.trollie, 1, false, 1);
		Run.Piece(EnvGroupType.trollie, 2, false, 1);
		GameController.Instance.GPlayData.SetLevelForPowerUp(PowerUpType.GainHealth, 6);
		GameController.Instance.GPlayData.SetToShownTutorial();
		Run.Streets();
		Run run = Run.Place((EnvGroupType.streets, 2), (EnvGroupType.trollie, 2));
		// 60 is the mileage after which the group may change.
		run.level.MilleageForGroupChange = 60;
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 112f));
		// At z 112 only streets pieces exist; one second later the last piece is trollie_1 and the
		// group index is 1.
		Assert.Equal(new[] { "streets" }, Names(run).Select(n => n.Split('_')[0]).Distinct());
		UnityHost.StepSeconds(1f);
		Assert.Equal("trollie_1", Names(run).Last());
		Assert.Equal(1, run.level.EnvironmentAdmin.GetEGroupIdx());
		Assert.InRange(run.level.CurvedMaterials[0].GetVector("_QOffset").x, 2.8f, 3f);
		// A huge mileage blocks any further change, so the check below sees only the freeing of
		// the streets pieces.
		run.level.MilleageForGroupChange = 100000;
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 15f && run.car.transform.position.z < 50f));
		UnityHost.StepSeconds(3f);
		// Any streets piece still left must sit under the pool's trash object.
		Assert.DoesNotContain(Object.FindObjectsOfType(typeof(ESpecification)).Cast<ESpecification>(), e => e.name.StartsWith("streets") && e.transform.parent != ObjectPoolManager.Instance.m_trash.transform);
		Assert.False(run.level.EnvironmentAdmin.NeedToFreeMemory());
	}

	[Fact]
	public void EnteringAndLeavingTheSubwayChangesTheGroup()
	{
		Run.Piece(EnvGroupType.subways, 1, false, 1, 2);
		Run.Piece(EnvGroupType.subways, 2, false, 1, 2);
		Run.Sector(2, ObsDescType.BnLine1D, 60f);
		GameController.Instance.GPlayData.SetToShownTutorial();
		Run.Streets();
		Run run = Run.Place((EnvGroupType.streets, 2), (EnvGroupType.subways, 2));
		using (UnityHost.Scene())
		{
			var enter = new GameObject("SubwayEnter");
			// The enter trigger stands at z 104, just past the start of the second piece at 100.
			enter.transform.position = new Vector3(0f, 1f, 104f);
			enter.AddComponent<BoxCollider>().isTrigger = true;
			enter.AddComponent<SuwbayToogleTrigger>().toogleType = SubwayToogleType.EnterTrigger;
		}
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.IsInState(CarStateType.entering_subway)));
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 112f));
		UnityHost.StepSeconds(1f);
		Assert.Equal("subways_1", Names(run).Last());
		Assert.Equal(1, run.level.EnvironmentAdmin.GetEGroupIdx());

		// Leaving is called directly; after the world moves back, the group returns to 0 and
		// streets_1 comes next.
		run.car.physics.ExitFromSubway();
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 12f && run.car.transform.position.z < 50f));
		UnityHost.StepSeconds(1f);
		Assert.Equal(0, run.level.EnvironmentAdmin.GetEGroupIdx());
		Assert.Equal("streets_1", Names(run).Last());
	}

	[Fact]
	public void EverySubwayGroupCanBeChosenOnTheWayInAndInside()
	{
		foreach (EnvGroupType type in new[] { EnvGroupType.subways, EnvGroupType.trollie, EnvGroupType.country }) Run.Piece(type, 1, false, 1);
		GameController.Instance.GPlayData.SetToShownTutorial();
		Run.Streets();
		EnvManager env = Run.Place((EnvGroupType.streets, 2), (EnvGroupType.subways, 1), (EnvGroupType.trollie, 1), (EnvGroupType.country, 1)).level.EnvironmentAdmin;
		UnityHost.Step(2);
		// A fixed seed makes the 20 rounds repeat the same choices on every run.
		Random.seed = 1;
		var entered = new System.Collections.Generic.HashSet<int>();
		var inside = new System.Collections.Generic.HashSet<int>();
		for (int i = 0; i < 20; i++)
		{
			// Each round enters, changes again inside, then leaves, recording the group index
			// after each of the two entries; groups 1, 2 and 3 must all appear in both sets.
			env.ChangeEGroup(true);
			entered.Add(env.GetEGroupIdx());
			env.ChangeEGroup(true);
			inside.Add(env.GetEGroupIdx());
			env.ChangeEGroup(false);
		}
		Assert.Equal(new[] { 1, 2, 3 }, entered.OrderBy(i => i));
		Assert.Equal(new[] { 1, 2, 3 }, inside.OrderBy(i => i));
	}

	[Fact]
	public void TheTutorialPlaysItsPiecesInOrderThenIsMarkedShown()
	{
		// The tutorial is not marked shown here, so the run starts on tutorial pieces.
		for (int i = 1; i <= 3; i++) Run.Piece(EnvGroupType.tutorial, i, false, 1);
		Run.Streets();
		Run run = Run.Place((EnvGroupType.streets, 2));
		Assert.Equal(new[] { "tutorial_1", "tutorial_2" }, Names(run));
		run.Start();
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 112f));
		UnityHost.Step(3);
		// Past z 112 the tutorial moves on by one piece; after the world shifts back, streets_1
		// follows and the tutorial is marked shown.
		Assert.Equal(new[] { "tutorial_2", "tutorial_3" }, Names(run));
		Assert.True(UnityHost.StepUntil(() => run.car.transform.position.z > 12f && run.car.transform.position.z < 50f));
		Assert.True(UnityHost.StepUntil(() => Names(run).Length == 2 && Names(run)[1] == "streets_1"));
		Assert.True(GameController.Instance.GPlayData.HasShownTutorial());
		Assert.False(run.level.EnvironmentAdmin.IsOnTutorial());
	}
}
