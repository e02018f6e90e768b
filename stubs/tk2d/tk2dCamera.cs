// Stand-in for 2D Toolkit's tk2dCamera: a behaviour beside a Camera holding its zoom factor
// (stored only: screen point = world point in this stand-in).
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor { get; set; } = 1f;
}
