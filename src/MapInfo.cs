/*
 * Holds one map's availability, price, level definitions and ambient lighting, and applies that
 * map's look to the main camera and render settings. When the object is enabled, it uses the
 * normal post-processing profile if the map is available and the blocked profile if not. It then
 * fires a post-processing change event and pushes both level definitions into the level manager.
 * Awake caches the camera's post-processing component that both paths write to.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class MapInfo : MonoBehaviour {
    public bool Avaliable;

    public int Price;
    public int index;

    public LevelDefinition LevelDefinition;
    public LevelDefinition LevelDefinitionDoom;

	[SerializeField] private Color _skyColor;
	[SerializeField] private Color _equatorColor;
	[SerializeField] private Color _groundColor;

	[SerializeField] private PostProcessingProfile _postProcessingProfile;
	[SerializeField] private PostProcessingProfile _mapBlockedPostProcessingProfile;

	private PostProcessingBehaviour _cameraPP;

	private MapManager _mapManager;

	private void Awake()
	{
		_cameraPP = Camera.main.GetComponent<PostProcessingBehaviour>();
		_mapManager = FindObjectOfType<MapManager>();
	}

    public void SetAvaliable() {
        Avaliable = true;
        // Only an active map touches the camera, the gameplay flag and the lighting; an inactive
        // one just records availability and applies its look on its next OnEnable.
        if (gameObject.activeSelf){
			Singleton<TimeAttack.GameplayManager>.Instance.MapAvaliable = true;
			_cameraPP.profile = _postProcessingProfile;
			Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ChangePostProcessing);
			RenderSettings.ambientSkyColor = _skyColor;
			RenderSettings.ambientEquatorColor = _equatorColor;
			RenderSettings.ambientGroundColor = _groundColor;
		}
    }

	private void OnEnable()
	{
		if(Avaliable)
		{
			_cameraPP.profile = _postProcessingProfile;
		}
		else
		{
			_cameraPP.profile = _mapBlockedPostProcessingProfile;
		}

		Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.ChangePostProcessing);
		RenderSettings.ambientSkyColor = _skyColor;
		RenderSettings.ambientEquatorColor = _equatorColor;
		RenderSettings.ambientGroundColor = _groundColor;

		// Enabling a map makes it the level manager's source of level definitions, whether or not
		// it is available.
		Singleton<LevelManager>.Instance.LevelDefinition = this.LevelDefinition;
		Singleton<LevelManager>.Instance.LevelDefinitionDoom = LevelDefinitionDoom;
	}
}
