/*
 * A laser attack that sets its targets on fire before the base hit handling runs.
 */
using UnityEngine;

public class FireBeam : LaserAttack
{
    public GameObject _combustionEffect;
    public GameObject _explosionEffect;

    public override void FoundTarget(EntityHealthPoints targetHealthPoints)
    {
        // Hits while the beam effect is inactive are ignored, base handling included.
        if(!_beamVFX.gameObject.activeSelf)
            return;    

        Combustion combustion = targetHealthPoints.GetComponent<Combustion>();
        // A target that is already burning gains 0.05 per hit; on a first hit, a Combustion
        // component set up with this beam's effects is added instead.
        if (combustion != null)
        {
            combustion.ModifyCombustionValue(0.05f);
        }
        else
        {
            combustion = targetHealthPoints.gameObject.AddComponent<Combustion>();
            combustion.SetupCombustion(_combustionEffect, _explosionEffect);
        }
        
        base.FoundTarget(targetHealthPoints);
    }

}
