/*
 * Accumulates elapsed time in tempo. Once tempo passes tempoParaDoom, it switches the spawner into
 * doom mode and shifts the profile's color grading hue to 30 every frame. OnDisable sets the hue
 * back to 0.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class controlaorpartida : MonoBehaviour {

    public float tempo;
    public float tempoParaDoom;
    public float pontos;

    public PostProcessingProfile postProcessing;


    void OnDisable()
    {
        // The settings are read, edited and written back, since changing the read copy alone does
        // not update the profile. The reset keeps the shifted hue from staying in the shared
        // profile asset.
        var colorGrading = postProcessing.colorGrading.settings;
        colorGrading.basic.hueShift = 0;
        postProcessing.colorGrading.settings = colorGrading;

    }

    void Update()
    {
        tempo = tempo + Time.deltaTime;
       
        if(tempo > tempoParaDoom)
        {
            // This is set again on every frame past the threshold. Nothing here clears it, but
            // controladorSpawner.Start resets it.
            controladorSpawner.OnDoom = true;

            var colorGrading = postProcessing.colorGrading.settings;
            colorGrading.basic.hueShift = 30;
            postProcessing.colorGrading.settings = colorGrading;

        }
    }
}
