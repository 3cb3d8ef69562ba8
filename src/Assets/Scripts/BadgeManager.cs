/*
 * Counts awards per badge id in an int array set from outside. Each "badge awarded" message adds
 * one at that index, so SetBadges must run first and ids must fall within the array.
 */
using UnityEngine;

public class BadgeManager : MonoBehaviour {

	private int[] collectedBadges;
	
	void Start () {
		Messenger<int>.AddListener("badge awarded", BadgeAwarded);
	}
	
	public void SetBadges(int[] badgeArray)
	{
		collectedBadges = badgeArray;
	}
	
	public string ReturnBadgesString()
	{
		return string.Join(",", collectedBadges);
	}
	
	void BadgeAwarded(int badgeID)
	{
		collectedBadges[badgeID]++;
		Debug.Log("Badge awarded " + badgeID + " count = " + collectedBadges[badgeID]);
	}
}
