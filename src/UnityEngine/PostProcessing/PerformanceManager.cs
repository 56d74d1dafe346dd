/*
 * A debug overlay for render settings on the camera held in _camera. Update keeps a smoothed frame
 * time and, on key press, toggles the post-processing component (P), its fog (F), antialiasing
 * (M), ambient occlusion (O), bloom (B), color grading (C) and vignette (V) models, the camera's
 * rendering path (R) and HDR (H). OnGUI draws the smoothed timing and each setting's current state
 * as dark-red labels down the top-left corner, reading the same objects Update changes.
 */
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    public class PerformanceManager : MonoBehaviour
    {
        public GameObject _gloabalIlumination;
        public GameObject _camera;

        public PostProcessingBehaviour postProcessing;

        private float deltaTime = 0.0f;

        // Use this for initialization
        void Start()
        {
            // Replaces any Inspector value with the component on _camera; Update and OnGUI read it
            // and its profile every frame.
            postProcessing = _camera.GetComponent<PostProcessingBehaviour>();
        }

        // Update is called once per frame
        void Update()
        {
            // Exponential moving average: each frame moves 10% of the way toward the latest
            // unscaled frame time, so 0.020 and a new 0.010 give 0.019. Starting from zero, it
            // reads low for the first few dozen frames, and it ignores Time.timeScale.
            deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;

            if (Input.GetKeyDown(KeyCode.P))
            {
                // This switches the whole component; the keys below change models on the profile
                // object itself, so their states persist while it is off and are seen by anything
                // else holding that profile.
                postProcessing.enabled = !postProcessing.enabled;
            }

            if (Input.GetKeyDown(KeyCode.F))
            {
                postProcessing.profile.fog.enabled = !postProcessing.profile.fog.enabled;
            }

            if (Input.GetKeyDown(KeyCode.M))
            {
                postProcessing.profile.antialiasing.enabled = !postProcessing.profile.antialiasing.enabled;
            }

            if (Input.GetKeyDown(KeyCode.O))
            {
                postProcessing.profile.ambientOcclusion.enabled = !postProcessing.profile.ambientOcclusion.enabled;
            }

            if (Input.GetKeyDown(KeyCode.B))
            {
                postProcessing.profile.bloom.enabled = !postProcessing.profile.bloom.enabled;
            }

            if (Input.GetKeyDown(KeyCode.C))
            {
                postProcessing.profile.colorGrading.enabled = !postProcessing.profile.colorGrading.enabled;
            }

            if (Input.GetKeyDown(KeyCode.V))
            {
                postProcessing.profile.vignette.enabled = !postProcessing.profile.vignette.enabled;
            }

            if (Input.GetKeyDown(KeyCode.R))
            {
                // Two-way toggle: deferred goes to UsePlayerSettings and any other path goes to
                // deferred.
                if (_camera.GetComponent<Camera>().renderingPath == RenderingPath.DeferredShading)
                {
                    _camera.GetComponent<Camera>().renderingPath = RenderingPath.UsePlayerSettings;
                }
                else
                {
                    _camera.GetComponent<Camera>().renderingPath = RenderingPath.DeferredShading;
                }
            }

            if (Input.GetKeyDown(KeyCode.H))
            {
                _camera.GetComponent<Camera>().allowHDR = !_camera.GetComponent<Camera>().allowHDR;
            }
        }

        void OnGUI()
        {

            int w = Screen.width, h = Screen.height;

            GUIStyle style = new GUIStyle();

            // Row height and font size use integer math, e.g. a 1080-pixel screen gives 21 pixels,
            // while row tops are fixed pixel offsets.
            Rect barFPS = new Rect(0, 0, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            // Both figures come from the smoothed delta, e.g. 0.02 s shows 20.0 ms and 50 fps.
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
            GUI.Label(barFPS, text, style);

            Rect barPostProcess = new Rect(0, 30, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            text = "Post Processing(P) " + postProcessing.enabled;
            GUI.Label(barPostProcess, text, style);

            Rect barfog = new Rect(0, 45, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            text = "Fog(F) " + postProcessing.profile.fog.enabled;
            GUI.Label(barfog, text, style);

            Rect baMSaa = new Rect(0, 60, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            text = "Antialiasing(A) " + postProcessing.profile.antialiasing.enabled;
            GUI.Label(baMSaa, text, style);

            Rect barOcclusion = new Rect(0, 75, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            text = "Occlusion(O) " + postProcessing.profile.ambientOcclusion.enabled;
            GUI.Label(barOcclusion, text, style);

            Rect barBloom = new Rect(0, 90, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            text = "bloom(B) " + postProcessing.profile.bloom.enabled;
            GUI.Label(barBloom, text, style);

            Rect barColorGrading = new Rect(0, 105, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            text = "ColorGrading(C) " + postProcessing.profile.colorGrading.enabled;
            GUI.Label(barColorGrading, text, style);

            Rect barVignette = new Rect(0, 120, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            text = "Vignette(V) " + postProcessing.profile.vignette.enabled;
            GUI.Label(barVignette, text, style);

            Rect barRenderingPath = new Rect(0, 135, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            // Reports only whether the path is deferred, the one state the R key distinguishes.
            if (_camera.GetComponent<Camera>().renderingPath == RenderingPath.DeferredShading)
            {
                text = "Rendering Path DeferredShading(R) " + true;
            }
            else
            {
                text = "Rendering Path DeferredShading(R) " + false;
            }
            GUI.Label(barRenderingPath, text, style);

            Rect barHDR = new Rect(0, 150, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            // HDR state is read straight from the camera, not from the profile.
            text = "HDR(H) " + _camera.GetComponent<Camera>().allowHDR;
            GUI.Label(barHDR, text, style);
        }
    }
}
