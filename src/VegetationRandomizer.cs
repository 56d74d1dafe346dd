/*
 * Holds inspector-assigned prefab lists, one per kind of tree, bush, flower, mushroom or plant.
 * The shown code only declares them, and Start does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class VegetationRandomizer : MonoBehaviour
{

    public List<GameObject> apple;

    public List<GameObject> acacia;

    public List<GameObject> birch;

    public List<GameObject> fir;

    public List<GameObject> oak;

    public List<GameObject> palm;

    public List<GameObject> pine;

    public List<GameObject> thuja;

    public List<GameObject> flower;

    public List<GameObject> mushroom;

    public List<GameObject> fatBush;

    public List<GameObject> tallBush;

    public List<GameObject> plant;

    void Start()
    {

    }
}
