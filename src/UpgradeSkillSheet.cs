/*
 * Row type for skill upgrade levels, kept in one static dictionary keyed by level. Get throws
 * KeyNotFoundException for a level not present, and GetDictionary returns the live map for
 * callers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UpgradeSkillSheet
{
    public int level;
    public float ratioTime;
    public float Time;
    public int ratioDamage;
    public int damage;
    public int star;
    public int gem;

	private static Dictionary<int, UpgradeSkillSheet> dictionary = new Dictionary<int, UpgradeSkillSheet>();

	public static UpgradeSkillSheet Get(int level)
	{
		return dictionary[level];
	}

	public static Dictionary<int, UpgradeSkillSheet> GetDictionary()
	{
		return dictionary;
	}
}
