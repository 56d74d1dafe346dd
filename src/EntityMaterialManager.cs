/*
 * Gathers every SkinnedMeshRenderer under the MaterialParent objects in Start and records the
 * first one's shader and main texture as the initial look. EntityHighLight swaps all renderers to
 * HighLightShader for 0.05 s as a hit flash, then restores them. Disabling the component also
 * restores the initial look.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityMaterialManager : MonoBehaviour {

    [SerializeField] Shader _initialShader;
    public Shader HighLightShader;

    [SerializeField] GameObject[] MaterialParent;

    Texture _initialTexture;
    /// <summary>
    /// Shared by the flash, the restore and SetActiveMeshRenderer, which toggles the same renderers
    /// along with EntityAnimation.
    /// </summary>
    List<SkinnedMeshRenderer> _meshRenderer = new List<SkinnedMeshRenderer>();

    Coroutine _highLightCorrotine;
    Coroutine _dissolveCorrotine;

    void Start() {
        foreach (var item in MaterialParent) {
            var renderers = item.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (var renderer in renderers) {
                _meshRenderer.Add(renderer);
            }
        }
        // Requires at least one renderer. The first renderer's shader and texture are applied to
        // all of them on restore.
        _initialShader = _meshRenderer[0].material.shader;
        _initialTexture = _meshRenderer[0].material.mainTexture;
    }

    void OnDisable() {
        SetInitialShader();
    }

    public void EntityHighLight() {
        // Flashes are skipped whenever _dissolveCorrotine holds a coroutine.
        if (_dissolveCorrotine != null) {            
            return;
        }

        // Overlapping calls each start their own flash, and each restores after its own 0.05 s.
        _highLightCorrotine = StartCoroutine(HighLightTime());
    }

    public void SetActiveMeshRenderer(bool value) {
        GetComponent<EntityManager>().EntityAnimation.enabled = value;
        foreach (var item in _meshRenderer) {
            item.enabled = value;
        }
    }

    private IEnumerator HighLightTime() {
        SetHighLightShader();
        yield return new WaitForSeconds(0.05f);
        SetInitialShader();
    }

    private void SetInitialShader() {
        foreach (var item in _meshRenderer) {
            // Renderer.material returns a per-renderer material instance, so these changes do not
            // alter the shared asset.
            item.material.shader = _initialShader;
            item.material.mainTexture = _initialTexture;
        }
    }

    private void SetHighLightShader() {
        foreach (var item in _meshRenderer) {
            item.material.shader = HighLightShader;
            // The highlight shader takes the texture through its "_Albedo" property, so the flash
            // keeps the entity's texture.
            item.material.SetTexture("_Albedo", _initialTexture);
        }
    }
}
