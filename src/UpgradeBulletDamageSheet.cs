/*
 * Serializable row of the bullet damage upgrade sheet, found by int key through a static
 * dictionary shared by all instances. Besides level, ratio and costs, it holds damage, fire rate
 * and speed values for the base bullet, 5way, 3way, 2rocket and super rocket weapons, plus skill
 * damage, cooldown, dps and id_plane.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class UpgradeBulletDamageSheet 
{
	public int id;
	public int level;
	public float ratio;
	public float baseBullet;
	public float m_5way;
	public float m_3way;
	public float m_2rocket;
	public float superrocket;
	public int gold;
	public int Gem;
	public float fireRateBase;
	public float speedBulletBase;
	public float fireRate5Way;
	public float speed5Way;
	public float fireRate3Way;
	public float speed3Way;
	public float fireRate2Rocket;
	public float speed2Rocket;
	public float fireRateSuperRocket;
	public float speedSuperRocket;
	public int skillDamage;
	public float timeCoolDownSkill;
	public int dps;
	public int id_plane;

	private static Dictionary<int, UpgradeBulletDamageSheet> dictionary = new Dictionary<int, UpgradeBulletDamageSheet>();


	
	/// <summary>
	/// The lookup uses only the int key, which need not equal the row's id field.
	/// </summary>
	public static UpgradeBulletDamageSheet Get(int id)
	{
		return dictionary[id];
	}
	public static Dictionary<int, UpgradeBulletDamageSheet> GetDictionary()
	{
		return dictionary;
	}


}
