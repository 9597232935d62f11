/*
 * Persistent singleton holder with no members of its own.
 */
using UnityEngine;

public class InitIronSource : PersistentSingleton<InitIronSource>
{
}
