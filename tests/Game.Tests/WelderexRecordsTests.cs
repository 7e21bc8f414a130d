/*
 * Exercises the Welderex record types. Missions are saved, fetched by id, listed, copied to local
 * storage, queried with raw SQL, increased and deleted, and achievements are listed synchronously
 * and published by coroutines. Trial-pay offers arrive through an array callback, and the server
 * clock and the notification listener are checked too. Results come back through callbacks, which
 * the tests capture into locals or into the answers list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Welderex;
using Xunit;

public class WelderexRecordsTests : GameTest
{
	readonly List<string> answers = new List<string>();
	/// <summary>
	/// Formats each callback as success, item id and action, and adds the error id and message only
	/// on failure.
	/// </summary>
	void Answer(bool success, Error error, string itemId, Actions action) { answers.Add(success + " " + itemId + " " + action + (success ? "" : " " + error.Id + " " + error.Message)); }

	[Fact]
	public void AMissionIsSavedGotBackListedIncreasedAndDeletedOnce()
	{
		var mission = new Mission { MissionDescription = "Recorre 3000", MissionReward = 180, MissionDifficulty = 2, MissionTimeSec = 30, MissionTimeMin = 1.5f };
		Welderex.Action answer = Answer;
		// Saving assigns the mission id and stamps the last update time within five seconds of
		// now.
		mission.Save(answer);
		string id = mission.MissionID;
		Assert.Equal("True " + id + " Add", answers.Single());
		Assert.InRange((DateTime.UtcNow - mission.MissionLastUpdate).TotalSeconds, 0, 5);

		Mission got = null;
		// The by-id callback's third argument is turned into a record by the Mission constructor.
		Mission.GetMissionFinished gotById = (ok, error, ptr) => got = new Mission(ptr);
		Mission.GetById(id, QueryKind.FULL, gotById);
		Assert.Equal(new object[] { "Recorre 3000", 180, 2, 30, 1.5f }, new object[] { got.MissionDescription, got.MissionReward, got.MissionDifficulty, got.MissionTimeSec, got.MissionTimeMin });

		Mission[] listed = null;
		Mission.GetMissionArrayFinished list = (ok, error, array) => listed = Mission.GetMissionArray(array);
		Mission.GetArrayWithQuery(new Query(), QueryKind.FULL, list);
		Assert.Equal(id, listed.Single().MissionID);
		// Copying the queried records into local storage returns 1 for the single mission, and the
		// raw SQL query then reads that local copy.
		Assert.Equal(1, Mission.UpdateLocalStorage(new Query(), QueryKind.FULL));
		Mission.GetLocalArrayWithRawSqlQuery("SELECT * FROM Mission WHERE reward > 100", list);
		Assert.Equal("Recorre 3000", listed.Single().MissionDescription);

		// Increases apply to the stored record: the reward becomes 180 + 20 = 200 and the time
		// becomes 1.5 + 0.5 = 2.
		mission.IncreaseField(Welderex.Fields.Reward, 20);
		mission.IncreaseField(Welderex.Fields.TimeMin, 0.5f);
		Mission.GetById(id, QueryKind.FULL, gotById);
		Assert.Equal(200, got.MissionReward);
		Assert.Equal(2f, got.MissionTimeMin);

		// The first delete succeeds. The second fails with 404 and a message that names the id.
		mission.Delete(answer);
		mission.Delete(answer);
		Assert.Equal(new[] { "True " + id + " Delete", "False " + id + " Delete 404 No Mission with id " + id }, answers.Skip(1));
	}

	[Fact]
	public void AchievementsAreListedInChunksFlattenedAndTheCoroutinesPublishThem()
	{
		// Twelve achievements are saved with rewards 0 to 11, and each answer carries a generated
		// Achievement- id.
		for (int i = 0; i < 12; i++) new Achievement { AchievementDescription = "A" + i, AchievementReward = i }.Save(Answer);
		Assert.All(answers, a => Assert.StartsWith("True Achievement-", a));
		Achievement[] all = Achievement.GetArrayWithQuerySync(new Query(), QueryKind.FULL);
		Assert.Equal(Enumerable.Range(0, 12).Select(i => "A" + i), all.Select(a => a.AchievementDescription));

		Achievement.finalAchievement = null;
		// The coroutine fills the static finalAchievement after more than 0.3 seconds and by 0.5
		// seconds, so the field is cleared first.
		GameController.Instance.StartCoroutine(Achievement.GetArrayWithQuerySyncIEnumerator(new Query(), QueryKind.FULL));
		UnityHost.StepSeconds(0.3f);
		Assert.Null(Achievement.finalAchievement);
		UnityHost.StepSeconds(0.2f);
		Assert.Equal(12, Achievement.finalAchievement.Length);

		Achievement.AchievementArray chunks = new Achievement.AchievementArray();
		Achievement.GetAchievementArrayFinished keep = (ok, error, array) => chunks = array;
		Achievement.UpdateLocalStorage(new Query(), QueryKind.FULL);
		// The local query keeps rewards 10 and 11, and the chunked-array coroutine flattens them
		// into A10 and A11.
		Achievement.GetLocalArrayWithRawSqlQuery("SELECT * FROM Achievement WHERE reward >= 10", keep);
		GameController.Instance.StartCoroutine(Achievement.GetAchievementArrayIEnumerator(chunks));
		UnityHost.StepSeconds(0.3f);
		Assert.Equal(new[] { "A10", "A11" }, Achievement.finalAchievement.Select(a => a.AchievementDescription));
	}

	[Fact]
	public void TrialPayActionsArriveThroughTheArrayCallbackWithTheirGoods()
	{
		TrialPayAction[] offers = null;
		TrialPayAction.GetTrialPayActionArrayFinished got = (ok, error, result) => offers = result;
		// Each request takes one callback id, so the counter rises by exactly one.
		int before = Core.currentCallbackID;
		TrialPayAction.GetTrialPayActions(got);
		Assert.Equal(before + 1, Core.currentCallbackID);
		// Two offers arrive with their promotion text and their gift titles. The second offer has
		// the virtual-good reward kind.
		Assert.Equal(new[] { "Like us", "Rate the game" }, offers.Select(o => o.TrialPayActionPromotion));
		Assert.Equal(new[] { "Gift1", "Gift3" }, offers.Select(o => o.TrialPayActionVirtualGood.VirtualGoodTitle));
		Assert.Equal(TRIAL_PAY_KIND.REWAR_VIRTUAL_GOOD, offers[1].TrialPayActionCurrencyKind);
		Assert.Equal(new DateTime(2025, 12, 14, 0, 0, 0, DateTimeKind.Utc), offers[0].TrialPayActionDate);
	}

	[Fact]
	public void TheServerTimeIsNowAndTheListenerPassesNotificationsOn()
	{
		// Server time is in Unix milliseconds and must be within five seconds of the local clock.
		Assert.InRange(Core.GetServerTime() - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -5000, 5000);
		var heard = new List<string>();
		WelderexListener.delegateWelderexNotification note = v => heard.Add(v);
		WelderexListener.WelderexNotificationEvent += note;
		// A message sent to the listener object is raised to every subscriber of its notification
		// event, and the handler is removed afterwards.
		new GameObject("WelderexListener").AddComponent<WelderexListener>().SendMessage("methodWelderexNotification", "promo");
		WelderexListener.WelderexNotificationEvent -= note;
		Assert.Equal(new[] { "promo" }, heard);
	}
}
