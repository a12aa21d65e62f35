/*
 * Sets up lighting, water color and roadside objects for the current background type when the
 * scene starts. It always enables the light and sets a default water horizon color, and the
 * tutorial stops there. Other types may swap the water sides for fields, start field and fence
 * scrolling through MoveOffset, hide the posts, show the old screen, or retint the light and
 * water. Each reaches the shared objects through PreLoadCars.Instance.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
	public GameObject _directionalLight;
	public Material _waterMaterial;

	void Start()
	{
		// The light is enabled in every case, the tutorial included.
		_directionalLight.SetActive(true);
		
		// This is the default horizon color; only types 11 to 13 override it below.
		_waterMaterial.SetColor("_horizonColor", new Color(0.4f, 0.9f, 1f));
		// The tutorial keeps only the defaults set above.
		if (Application.loadedLevelName == "Tutorial")
			return;

    // Types 0, 1, 2 and 6, and any value outside 0 to 14, leave the scene as it is.
    if (Global._backgroundType == 0) {
    } else if (Global._backgroundType == 1) {
    } else if (Global._backgroundType == 2) {
    } else if (Global._backgroundType == 3) {
			// Type 3 shows the old screen and swaps both water sides for scrolling fields and
			// scrolling fences.
			PreLoadCars.Instance._oldScreen.SetActive(true);
      PreLoadCars.Instance._rightSideWater.SetActive(false);
      PreLoadCars.Instance._leftSideWater.SetActive(false);
      PreLoadCars.Instance._rightSideField.SetActive(true);
      // MoveOffset's first call also picks the field texture from this same background type.
      PreLoadCars.Instance._rightSideField.GetComponent<GroundScroll>().MoveOffset();
      PreLoadCars.Instance._leftSideField.SetActive(true);
      PreLoadCars.Instance._leftSideField.GetComponent<GroundScroll>().MoveOffset();
      PreLoadCars.Instance._rightSideFence.SetActive(true);
      PreLoadCars.Instance._leftSideFence.SetActive(true);
      PreLoadCars.Instance._rightSideFence.GetComponent<RoadGroundScroll>().MoveOffset();
      PreLoadCars.Instance._leftSideFence.GetComponent<RoadGroundScroll>().MoveOffset();
    } else if (Global._backgroundType == 4) {
      // Type 4 swaps the water for scrolling fields and does nothing else.
      PreLoadCars.Instance._rightSideWater.SetActive(false);
      PreLoadCars.Instance._leftSideWater.SetActive(false);
      PreLoadCars.Instance._rightSideField.SetActive(true);
      PreLoadCars.Instance._leftSideField.SetActive(true);
      PreLoadCars.Instance._rightSideField.GetComponent<GroundScroll>().MoveOffset();
      PreLoadCars.Instance._leftSideField.GetComponent<GroundScroll>().MoveOffset();
    } else if (Global._backgroundType == 5) {
      PreLoadCars.Instance._rightSideWater.SetActive(false);
      PreLoadCars.Instance._leftSideWater.SetActive(false);
      PreLoadCars.Instance._rightSideField.SetActive(true);
      PreLoadCars.Instance._leftSideField.SetActive(true);
      PreLoadCars.Instance._rightSideField.GetComponent<GroundScroll>().MoveOffset();
      PreLoadCars.Instance._leftSideField.GetComponent<GroundScroll>().MoveOffset();
      // Type 5 adds scrolling side bars on top of the fields.
      PreLoadCars.Instance._rightSideBar.SetActive(true);
      PreLoadCars.Instance._leftSideBar.SetActive(true);
      PreLoadCars.Instance._rightSideBar.GetComponent<RoadGroundScroll>().MoveOffset();
      PreLoadCars.Instance._leftSideBar.GetComponent<RoadGroundScroll>().MoveOffset();
    } else if (Global._backgroundType == 6) {
    } else if (Global._backgroundType == 7) {
      PreLoadCars.Instance._rightSideWater.SetActive(false);
      PreLoadCars.Instance._leftSideWater.SetActive(false);
      PreLoadCars.Instance._rightSideField.SetActive(true);
      PreLoadCars.Instance._leftSideField.SetActive(true);
      PreLoadCars.Instance._rightSideField.GetComponent<GroundScroll>().MoveOffset();
      PreLoadCars.Instance._leftSideField.GetComponent<GroundScroll>().MoveOffset();
      // Type 7 adds scrolling field-side fences to the fields and hides the posts.
      PreLoadCars.Instance._rightFieldSideFence.SetActive(true);
      PreLoadCars.Instance._leftFieldSideFence.SetActive(true);
      PreLoadCars.Instance._rightFieldSideFence.GetComponent<RoadGroundScroll>().MoveOffset();
      PreLoadCars.Instance._leftFieldSideFence.GetComponent<RoadGroundScroll>().MoveOffset();
			PreLoadCars.Instance._posts.SetActive(false);
    } else if (Global._backgroundType == 8) {
      // Types 8, 10 and 14 share one setup: scrolling fields with the posts hidden.
      PreLoadCars.Instance._rightSideWater.SetActive(false);
      PreLoadCars.Instance._leftSideWater.SetActive(false);
      PreLoadCars.Instance._rightSideField.SetActive(true);
      PreLoadCars.Instance._leftSideField.SetActive(true);
      PreLoadCars.Instance._rightSideField.GetComponent<GroundScroll>().MoveOffset();
      PreLoadCars.Instance._leftSideField.GetComponent<GroundScroll>().MoveOffset();
			PreLoadCars.Instance._posts.SetActive(false);
    } else if (Global._backgroundType == 9) {
    // Type 9 only shows the old screen, and the water sides stay as they are.
    PreLoadCars.Instance._oldScreen.SetActive(true);
    } else if (Global._backgroundType == 10) {
      PreLoadCars.Instance._rightSideWater.SetActive(false);
      PreLoadCars.Instance._leftSideWater.SetActive(false);
      PreLoadCars.Instance._rightSideField.SetActive(true);
      PreLoadCars.Instance._leftSideField.SetActive(true);
      PreLoadCars.Instance._rightSideField.GetComponent<GroundScroll>().MoveOffset();
      PreLoadCars.Instance._leftSideField.GetComponent<GroundScroll>().MoveOffset();

      PreLoadCars.Instance._posts.SetActive(false);
    } else if (Global._backgroundType == 11) {
			// Type 11 uses warm ambient light, a dark orange directional light and an orange
			// horizon.
			RenderSettings.ambientLight = new Color(1f, 0.8f, 0.4f);
			_directionalLight.GetComponent<Light>().color = new Color(0.4f, 0.2f, 0f);
			_waterMaterial.SetColor("_horizonColor", new Color(1f, 0.5f, 0.2f));
    } else if (Global._backgroundType == 12) {
			// Types 12 and 13 apply the same dim grey light and a black horizon.
			RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f);
			_directionalLight.GetComponent<Light>().color = new Color(0.3f, 0.3f, 0.3f);
			_waterMaterial.SetColor("_horizonColor", new Color(0f, 0f, 0f));			
		} else if (Global._backgroundType == 13) {
			RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f);
			_directionalLight.GetComponent<Light>().color = new Color(0.3f, 0.3f, 0.3f);
			_waterMaterial.SetColor("_horizonColor", new Color(0f, 0f, 0f));
		} else if (Global._backgroundType == 14) {
      PreLoadCars.Instance._rightSideWater.SetActive(false);
      PreLoadCars.Instance._leftSideWater.SetActive(false);
      PreLoadCars.Instance._rightSideField.SetActive(true);
      PreLoadCars.Instance._leftSideField.SetActive(true);
      PreLoadCars.Instance._rightSideField.GetComponent<GroundScroll>().MoveOffset();
      PreLoadCars.Instance._leftSideField.GetComponent<GroundScroll>().MoveOffset();

			PreLoadCars.Instance._posts.SetActive(false);
    }
	}
}
