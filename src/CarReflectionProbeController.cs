/*
 * Enables only the car reflection probes whose type matches a probe set listed for the loaded
 * scenery. Start first disables every probe, and on slow devices it stops there, leaving them all
 * off.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarReflectionProbeController : MonoBehaviour {
	
	public List<ReflectionProbeType> reflectionProbes = new List<ReflectionProbeType>();

	// Use this for initialization
	void Start () {
		DisableAll();
		if(Performance.DevicePerformance.Instance.ClassSlowerEqual(Performance.DevicePerformanceClass.Slow))
		{
			return;
		}
		
		foreach(CarReflectionProbeSet s in PlatformParkingManager.Instance.carReflectionProbeSets)
		{
			foreach(ScenariesNames snames in s.useInSceneries)
			{
				// Scenery enum values are compared by name against the loaded level's scenery
				// string.
				if(snames.ToString() == Settings.GameSettings.Instance.loadedLevelSettings.SceneryName)
				{
					foreach(ReflectionProbeType rt in reflectionProbes)
					{
						if(rt.type == s.reflectionProbeType)
						{
							rt.reflectionProbe.enabled = true;
						}
					}
				}
			}
		}
	}

	void DisableAll()
	{
		foreach(ReflectionProbeType rt in reflectionProbes)
		{
			rt.reflectionProbe.enabled = false;
		}
	}
}
