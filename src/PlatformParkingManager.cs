using System;
using System.Collections.Generic;
using UnityEngine;

public enum ScenariesNames
{
    City,
    Airport
}

public enum AirplaneAnimType
{
    anim1
}

/// <summary>
/// The kinds of reflection probe a car carries.
/// </summary>
public enum CarReflectionProbeKind
{
    Exterior,
    Interior
}

[Serializable]
public class ReflectionProbeType
{
    public CarReflectionProbeKind type;
    public ReflectionProbe reflectionProbe;
}

/// <summary>
/// The kind of car reflection probe turned on in the listed sceneries.
/// </summary>
[Serializable]
public class CarReflectionProbeSet
{
    public ScenariesNames[] useInSceneries;
    public CarReflectionProbeKind reflectionProbeType;
}

public class PlatformParkingManager : MonoBehaviour
{
    public static PlatformParkingManager Instance { get; private set; }

    public List<CarReflectionProbeSet> carReflectionProbeSets = new List<CarReflectionProbeSet>();

    private void Awake()
    {
        Instance = this;
    }
}
