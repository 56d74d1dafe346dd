/*
 * Replaces placeholder children with random tree prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreesGenerator : MonoBehaviour
{
    public GameObject coverTrees;
    public GameObject largeTrees;
    public GameObject smallTrees;

    public GameObject[] pineTrees;

    public GameObject[] oakTrees;
    public GameObject[] birchTrees;
    public GameObject[] appleTrees;

    public GameObject[] acaciaTrees;

    public GameObject[] thujaTrees;
    public GameObject[] simpleTrees;

    private int coverTreeID;
    private int largeTreeID;
    private int smallTreeID;

    public List<GameObject[]> coverTreePrefabs = new List<GameObject[]>();
    public List<GameObject[]> largeTreePrefabs = new List<GameObject[]>();
    public List<GameObject[]> smallTreePrefabs = new List<GameObject[]>();

    /// <summary>
    /// Start groups the prefab arrays into three categories (cover: pine; large: oak, birch, apple;
    /// small: thuja, simple), picks one species per category for this generator, then fills every
    /// placeholder in that category from that species.
    /// </summary>
    void Start()
    {
        coverTreePrefabs.Add(pineTrees);

        largeTreePrefabs.Add(oakTrees);
        largeTreePrefabs.Add(birchTrees);
        largeTreePrefabs.Add(appleTrees);

        smallTreePrefabs.Add(thujaTrees);
        smallTreePrefabs.Add(simpleTrees);

        // One species per category, drawn once: if largeTreeID is 1, every large placeholder
        // becomes a random birch prefab.
        coverTreeID = Random.Range(0, coverTreePrefabs.Count);
        largeTreeID = Random.Range(0, largeTreePrefabs.Count);
        smallTreeID = Random.Range(0, smallTreePrefabs.Count);

        for (int i = 0; i < coverTrees.transform.childCount; i++)
        {
            int randomNum = Random.Range(0, coverTreePrefabs[coverTreeID].Length);
            // X and z come from the placeholder and y from the prefab's own position, so each
            // prefab keeps its authored height.
            Vector3 position = new Vector3(coverTrees.transform.GetChild(i).transform.position.x, 
                                           coverTreePrefabs[coverTreeID][randomNum].transform.position.y, 
                                           coverTrees.transform.GetChild(i).transform.position.z);

            // Keeping only the y and w components leaves a turn about the vertical axis, giving a
            // random yaw with no tilt.
            Quaternion rotation = Random.rotation;
            rotation.x = 0;
            rotation.z = 0;

            Instantiate(coverTreePrefabs[coverTreeID][randomNum], position, rotation);
            // The placeholder is hidden once its tree is placed.
            coverTrees.transform.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < largeTrees.transform.childCount; i++)
        {
            int randomNum = Random.Range(0, largeTreePrefabs[largeTreeID].Length);
            Vector3 position = new Vector3(largeTrees.transform.GetChild(i).transform.position.x,
                                           largeTreePrefabs[largeTreeID][randomNum].transform.position.y,
                                           largeTrees.transform.GetChild(i).transform.position.z);

            Quaternion rotation = Random.rotation;
            rotation.x = 0;
            rotation.z = 0;

            Instantiate(largeTreePrefabs[largeTreeID][randomNum], position, rotation);
            largeTrees.transform.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < smallTrees.transform.childCount; i++)
        {
            int randomNum = Random.Range(0, smallTreePrefabs[smallTreeID].Length);
            Vector3 position = new Vector3(smallTrees.transform.GetChild(i).transform.position.x,
                                           smallTreePrefabs[smallTreeID][randomNum].transform.position.y,
                                           smallTrees.transform.GetChild(i).transform.position.z);

            Quaternion rotation = Random.rotation;
            rotation.x = 0;
            rotation.z = 0;

            Instantiate(smallTreePrefabs[smallTreeID][randomNum], position, rotation);
            smallTrees.transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
