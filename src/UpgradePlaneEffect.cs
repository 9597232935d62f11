/*
 * Plays the particle effect for the aircraft chosen in AirCraftHandler. Two aircraft kinds share
 * plane1, three other kinds each have their own effect, and any other kind plays nothing.
 */
using Elite.Data;
using ZenveZa;
using UnityEngine;

public class UpgradePlaneEffect : SgkSingleton<UpgradePlaneEffect>
{
    public ParticleSystem plane1;

    public ParticleSystem plane2;

    public ParticleSystem plane3;

    public ParticleSystem plane4;

    public void RunParticle()
    {
        // The choice is read at each call, so the effect always matches the current aircraft.
        switch (PersistentSingleton<AirCraftHandler>.Instance.GetChoosingAirCraft())
        {
            case AirCraftKind.F38Lighting:
            case AirCraftKind.GrummanF4FWildcat:
                plane1.Play();
                break;
            case AirCraftKind.GrummanF6FHellcat:
                plane2.Play();
                break;
            case AirCraftKind.F100:
                plane3.Play();
                break;
            case AirCraftKind.Xp55:
                plane4.Play();
                break;
            default:
                break;
        }
    }
}
