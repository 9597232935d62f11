/*
 * Serializable social quest row, found by int key through a static dictionary shared by all
 * instances.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class SocialInteractionSheet 
{
	public int numberOfOrder;
	public string nameOfQuest;
	public int price;
	public int numberOfFriend;

	private static Dictionary<int, SocialInteractionSheet> dictionary = new Dictionary<int, SocialInteractionSheet>();


	
	/// <summary>
	/// SocialInteractiveHandler calls this with (int)SocialKind, so a row must exist for each kind
	/// it uses.
	/// </summary>
	public static SocialInteractionSheet Get(int numberOfOrder)
	{
		return dictionary[numberOfOrder];
	}
	public static Dictionary<int, SocialInteractionSheet> GetDictionary()
	{
		return dictionary;
	}


}
