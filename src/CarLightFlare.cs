using UnityEngine;
using System.Collections.Generic;

public class CarLightFlare : MonoBehaviour {
	

	public float brightnessMultiplier = 1;

	public List<LensFlare> flares = new List<LensFlare>();

	CarCameras cam;
	float bright;

	bool anim;

	// Use this for initialization
	void Start () {
	
		anim = false;
		cam = FindObjectOfType<CarCameras>();

		// Flares start off and brighten as the camera gets closer.
		foreach(LensFlare l in flares)
		{
			l.enabled = false;
		}
	}

	/// <summary>
	/// The same message CarLightsController takes, so one SendMessage on the car switches both.
	/// </summary>
	void LightsCon(bool enable)
	{
		anim = enable;
		foreach(LensFlare l in flares)
		{
			l.enabled = enable;
		}
	}

	// Update is called once per frame
	void Update () {
		if(anim && cam != null && gameObject.activeSelf)
		{
			// Example: distance 10 with multiplier 1 gives 0.5.
			bright = 5 / cam.distance * brightnessMultiplier;

			foreach(LensFlare l in flares)
			l.brightness = bright;

		}
	}
}
