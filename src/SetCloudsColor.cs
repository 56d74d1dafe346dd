using UnityEngine;

/// <summary>
/// Sets the colour of the clouds material once at Start.
/// </summary>
public class SetCloudsColor : MonoBehaviour
{
    public Color CloudsColor;
    public Material CloudsMaterial;
    // Start is called before the first frame update
    void Start()
    {
        // Changes the shared material asset, so every renderer that uses it changes too, and in
        // the editor the change stays in the asset.
        CloudsMaterial.color = CloudsColor;
    }
}
