// Replacement for the camera image-effect plug-ins (noise and grain, bloom and lens flares): nothing is rendered, so they are plain components whose enabled the settings switch.
using UnityEngine;

public class NoiseAndGrain : MonoBehaviour { }

public class BloomAndLensFlares : MonoBehaviour { }
