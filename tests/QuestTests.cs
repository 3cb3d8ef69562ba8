using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests : IslandTest
{
	GameObject dog;

	static Quest MakeQuest(string npcName, int id, Vector3 at)
	{
		var npc = new GameObject(npcName, typeof(BoxCollider), typeof(NPC), typeof(Quest));
		npc.transform.position = at;
		npc.GetComponent<NPC>().npcName = npcName;
		Quest quest = npc.GetComponent<Quest>();
		quest.questID = id;
		return quest;
	}

	void Quests(int count)
	{
		dog = ItemPrefab("Dog");
		StartIsland(() =>
		{
			Quest quest = MakeQuest("Farmer", 2, new Vector3(-2, 0.5f, 2));
			quest.questActive = true;
			quest.questName = "Lost Dog";
			quest.questDescription = "Find the dog";
			quest.startText = new[] { "Hello", "My dog ran off" };
			quest.hintText = "Try the woods";
			quest.completionText = "you found him";
			quest.completionRequirement = dog;
			quest.completionCount = count;
			quest.badgeReward = 6;
			quest.setGlobalFlagOnComplete = 5;
			quest.flagState = 2;
			quest.nextQuest = MakeQuest("Baker", 3, new Vector3(-4, 0.5f, 2));
		});
	}

	void EquipDog()
	{
		Give(dog);
		Game.GetComponent<ItemManager>().EquipItem(Held("Dog").GetComponent<Item>());
	}

	[Fact]
	public void AQuestStartsWithItsPagesGivesHintsAndFinishesWithItsRewards()
	{
		Quests(1);
		GameObject farmer = GameObject.Find("Farmer");
		Tap(farmer);
		Assert.True(Shows("Lost Dog") && Shows("Farmer") && Shows("Hello"));
		Click("NEXT >");
		Assert.True(Shows("My dog ran off"));
		Click("NEXT >");
		Assert.False(Shows("NEXT >"));

		OpenInventory();
		Assert.True(Shows("QUESTS:(1 to do)") && Shows("Lost Dog\n\nFind the dog"));
		Click("< Resume Game");

		Tap(farmer);
		Assert.True(Shows("Try the woods"));
		Click("NEXT >");
		EquipDog();
		Tap(farmer);
		Assert.True(Shows("Thanks Alex!, you found him"));
		Assert.True(GameObject.Find("Baker").GetComponent<Quest>().questActive);
		Assert.Equal(2, OverController.globalFlagsArray[5]);
		Assert.Equal("1", Game.GetComponent<BadgeManager>().ReturnBadgesString().Split(',')[6]);
		Click("NEXT >");
		Frames(1);
		Assert.Contains("Lost Dog", QuestManager.storedQuestsString);
		Assert.Null(farmer.GetComponent<Quest>());
		Assert.Equal("1", Game.GetComponent<QuestManager>().ReturnCompletedQuestString().Split(',')[2]);
	}

	[Fact]
	public void AQuestNeedingSeveralCompletionsCountsDown()
	{
		Quests(2);
		GameObject farmer = GameObject.Find("Farmer");
		farmer.GetComponent<Quest>().StartQuest(false);
		EquipDog();
		Tap(farmer);
		Assert.True(ShowsMessage("1 left."));
		Assert.False(farmer.GetComponent<Quest>().questCompleted);
		Assert.Equal("1", Game.GetComponent<QuestManager>().ReturnStartedQuestString().Split(',')[2]);
	}

	[Fact]
	public void QuestsAreRestoredWhenTheLevelLoads()
	{
		Quests(1);
		GameObject farmer = GameObject.Find("Farmer");
		farmer.GetComponent<Quest>().StartQuest(false);
		overController.SaveGameState(1);
		EquipDog();
		Tap(farmer);
		Click("NEXT >");
		overController.SaveGameState(1);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("currentQuestName1"));
		Application.LoadLevel("Level0");
		Frames(3);
		Assert.Null(GameObject.Find("Farmer").GetComponent<Quest>());
		Assert.True(GameObject.Find("Baker").GetComponent<Quest>().questActive);
		OpenInventory();
		Assert.True(ShowsMessage("You have no outstanding tasks"));
	}
}
