/*
 * Drives the walk scene with "walk N" for levels 1 to 8 and checks its task grid, counters, fire
 * damage, pickups, completion and free blood bars. Pickups come through "hit" commands and kills
 * through "destroy" commands, and both land in the labels read by Count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WalkSceneTests : SceneTest
{
	/// <summary>
	/// Monster reads the label MonsterCount.
	/// </summary>
	static string Count(DestroyObjectsType type)
	{
		return Get<UILabel>(type + "Count").text;
	}

	[Fact]
	public void EachLevelShowsItsTasksAndTarget()
	{
		// Each level needs TaskCount[level - 1] active tasks laid out in scene order, its prefab
		// at the origin, and every task at 0 of its maximum.
		for (int level = 1; level <= 8; level++) {
			string trace = Play("walk " + level);
			GameObject[] tasks = Engine.All.Where(o => o.name.EndsWith("Task") && o.activeSelf).ToArray();
			Assert.Equal(GameData.TaskCount[level - 1], tasks.Length);
			Assert.Contains("spawned Level" + level + "(Clone) at (0.0, 0.0, 0.0)", trace);
			Assert.Contains("TaskGrid laid out: " + string.Join(", ", tasks.Select(t => t.name)), trace);
			foreach (TaskNumberSet task in tasks.Select(t => t.GetComponent<TaskNumberSet>())) {
				Assert.Equal("0", task.currentLabel.text);
				Assert.Equal("/" + GameData.GetTaskMaxNumber(task.CurrentType), task.maxLabel.text);
			}
		}
		// The loop ends on level 8, whose icons differ from level 2's.
		Assert.True(Shown("MonsterIcon3") && Shown("TreeIcon1") && !Shown("TreeIcon0"));
		Play("walk 2");
		Assert.True(Shown("MonsterIcon0") && Shown("TreeIcon0") && !Shown("MonsterIcon3"));
	}

	[Fact]
	public void DamageGrowsWithTheDragonsLevel()
	{
		PlayerPrefs.SetInt("CurrentPlayerType", 1);
		PlayerPrefs.SetInt("PlayerLevel1", 3);
		Play("walk 1");
		TaskController dragon = TaskController.Instance;
		// Type 1 at level 3 adds three DamagePerLevel steps to CommonDamage.
		Assert.Equal(GameData.CommonDamage + 3 * GameData.DamagePerLevel, dragon.FiraBallDamage);
		Assert.Equal(0.8f, dragon.FiraBreathDamage, 4);
	}

	[Fact]
	public void PickupsCountAndPlayTheirSound()
	{
		// Tag, counter, a level holding it, sound and effect height; only Coin also adds a coin.
		foreach (var (tag, type, level, sound, height) in new[] {
			("Coin", DestroyObjectsType.Coin, 1, "CoinSound", "0.0"), ("Egg", DestroyObjectsType.Eggs, 1, "CollectSound", "0.6"),
			("Buyo", DestroyObjectsType.Buoy, 2, "CollectSound", "0.0"), ("Chick", DestroyObjectsType.Chick, 3, "CollectSound", "0.0"),
			("Cloud", DestroyObjectsType.Cloud, 4, "CollectSound", "0.0"), ("Piggy", DestroyObjectsType.Piggy, 6, "CollectSound", "0.6") }) {
			int coins = GameData.GetCoins();
			string trace = Play("walk " + level, "hit " + tag);
			Assert.Equal("1", Count(type));
			Assert.Contains("destroyed " + tag, trace);
			Assert.Contains("WalkSound plays " + sound, trace);
			Assert.Contains("spawned CoinEffect(Clone) at (0.0, " + height + ", 0.0)", trace);
			Assert.Equal(tag == "Coin" ? coins + 1 : coins, GameData.GetCoins());
		}
	}

	[Fact]
	public void DestroyedTargetsCountAndOtherTypesAreIgnored()
	{
		// Coin and Buoy kills leave their counters at 0.
		Play("walk 2", "destroy Monster", "destroy Tree", "destroy Coin", "destroy Buoy");
		Assert.Equal("1", Count(DestroyObjectsType.Monster));
		Assert.Equal("1", Count(DestroyObjectsType.Tree));
		Assert.Equal("0", Count(DestroyObjectsType.Coin));
		Assert.Equal("0", Count(DestroyObjectsType.Buoy));
	}

	[Fact]
	public void FinishedTasksLeaveTheGridAndTheLastOneCompletesTheLevel()
	{
		Play("walk 8");
		// Three kills finish the Monster task; a fourth adds nothing, and TreeTask is left alone
		// in the grid.
		string trace = Play("destroy Monster", "destroy Monster", "destroy Monster", "destroy Monster");
		Assert.Equal("3", Count(DestroyObjectsType.Monster));
		Assert.Single(trace.Split('\n'), l => l.StartsWith("hidden MonsterTask"));
		Assert.Contains("TaskGrid laid out: TreeTask", trace);
		Assert.False(Shown("CompletePanel"));
		// Four Tree kills fall short; the fifth completes the level.
		Play("destroy Tree", "destroy Tree", "destroy Tree", "destroy Tree");
		Assert.False(Shown("CompletePanel"));
		Play("destroy Tree");
		Assert.True(Shown("CompletePanel"));
	}

	[Fact]
	public void GetBloodGivesTheFirstFreeBar()
	{
		Play("walk 1", "show Blood0");
		TaskLabelController labels = Get<TaskLabelController>("TaskLabels");
		// After the wait, GetBlood skips shown Blood0 and removed Blood1 for Blood2, then gives
		// null.
		Object.Destroy(Find("Blood1"));
		Play("wait 0.1");
		Assert.Same(Get<BloodSlideFollow>("Blood2"), labels.GetBlood());
		Play("show Blood2");
		Assert.Null(labels.GetBlood());
	}
}
