// Stand-in for the image effects of Unity's standard assets: a renderer's effects, components
// with no work here.
using UnityEngine;

public class Bloom : MonoBehaviour { }
public class DepthOfField34 : MonoBehaviour { }
public class CameraMotionBlur : MonoBehaviour { }
