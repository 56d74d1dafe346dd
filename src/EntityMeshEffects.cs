/*
 * Keeps at most one mesh effect per MeshEffectType. SetupEffect gets the effect object from
 * MeshEffectsManager and binds each child particle system's shape to MeshRendererForVFX, so
 * particles follow the skinned mesh. DisableEffect deactivates the object and forgets it, so a
 * later SetupEffect requests a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityMeshEffects : MonoBehaviour {
    public SkinnedMeshRenderer MeshRendererForVFX;
    private Dictionary<MeshEffectType, GameObject> _meshEffects = new Dictionary<MeshEffectType, GameObject>();

    public void SetupEffect(MeshEffectType type) {
        // A second request for an active type is ignored.
        if (_meshEffects.ContainsKey(type)) {
            return;
        }

        GameObject instantiatedEffect = Singleton<MeshEffectsManager>.Instance.GetMeshEffect(type);
        SkinnedMeshRenderer renderer = MeshRendererForVFX;

        _meshEffects.Add(type, instantiatedEffect);

        ParticleSystem[] particleSystems = instantiatedEffect.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < particleSystems.Length; i++) {
            // ShapeModule is a struct that writes through to its particle system, so setting the
            // copy's renderer changes the system.
            ParticleSystem.ShapeModule shapeModule = particleSystems[i].shape;
            shapeModule.skinnedMeshRenderer = renderer;
        }
    }

    public void DisableEffect(MeshEffectType type) {
        if (!_meshEffects.ContainsKey(type)) {
            return;
        }

        _meshEffects[type].SetActive(false);
        _meshEffects.Remove(type);
    }
}
