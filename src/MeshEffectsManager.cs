using System.Collections.Generic;
using UnityEngine;

// El tipo de efecto de malla que puede tener una enemigo.
public enum MeshEffectType { Fire, Thunder, Frost }

public class MeshEffectsManager : Singleton<MeshEffectsManager>
{
    private GameObject fireMeshEffect;
    private GameObject thunderMeshEffect;                   // \
    private GameObject frostMeshEffect;                     // |- Efectos de estado más mamados.

    /// <summary>
    /// The pool is keyed by prefab name, so each entry here is only used for its name.
    /// </summary>
    private Dictionary<MeshEffectType, GameObject> _effectsByType = new Dictionary<MeshEffectType, GameObject>();     // Obtiene los efectos según el tipo.

    /// <summary>
    /// Guarda en un diccionario cuál efecto pertenece a cada Game Object.
    /// </summary>
    private Dictionary<GameObject, GameObject> _effectsByParent = new Dictionary<GameObject, GameObject>();

    // --------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        // Carga todos los efectos de mierda que hay en el juego.
        fireMeshEffect = Resources.Load<GameObject>("MeshEffects/BurningMesh");
        thunderMeshEffect = Resources.Load<GameObject>("MeshEffects/StunnedMesh");
        frostMeshEffect = Resources.Load<GameObject>("MeshEffects/FrozenMesh");

        _effectsByType.Add(MeshEffectType.Fire, fireMeshEffect);
        _effectsByType.Add(MeshEffectType.Thunder, thunderMeshEffect);
        _effectsByType.Add(MeshEffectType.Frost, frostMeshEffect);
    }


    // --------------------------------------------------------------

    public GameObject GetMeshEffect(MeshEffectType type)
    {
        // Gets a pooled instance whose key is the prefab's name. A type with no entry throws
        // KeyNotFoundException.
        return ObjectPool.Instance.GetPooledGameObject(_effectsByType[type].name);
    }

}
