/*
 * Button handlers for the cauldron question panel. Yes starts staff retrieval and then ends the
 * interaction, while no only ends it. Toggle shows or hides Container for NormedorCauldron.
 */
using UnityEngine;

public class NormedorCauldronUI : MonoBehaviour
{
    public GameObject Container;


    private PlayerManager _playerManager;

    private void Awake()
    {
        _playerManager = FindObjectOfType<PlayerManager>();
    }

    public void YesButton()
    {

        // Both handlers act on the first NormedorCauldron found, so one cauldron per scene is
        // expected.
        FindObjectOfType<NormedorCauldron>().RetrieveNormedorStaff();
        FindObjectOfType<NormedorCauldron>().EndInteraction();
    }

    public void NoButton()
    {
        FindObjectOfType<NormedorCauldron>().EndInteraction();
    }

    public void Toggle(bool state)
    {
        Container.SetActive(state);
    }
}
