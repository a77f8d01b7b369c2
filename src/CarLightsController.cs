/*
 * Turns a list of lights off at start; LightsCon resets their range, angle and intensity, then
 * switches them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarLightsController : MonoBehaviour {

	public List<Light> lights = new List<Light>();

	// Use this for initialization
	void Start () {
		LightsCon(false);
	}

	void LightsCon(bool enable)
	{
		foreach(Light l in lights)
		{
			l.range = 30;
			l.spotAngle = 50;
			l.intensity = 5;
			l.enabled = enable;
		}
	}
}
