/*
 * Inspector-set holder of a base color and per-entry sprites, gradients, positions and scales.
 */
using UnityEngine;
[System.Serializable]
public class FieldImg : MonoBehaviour
{

 public Color baseColor;//基本色
 public Sprite[] img;
 public Gradient[] color;
 public Vector3[] posB;
 public Vector3[] posH;
 public float[] scaleB;
 public float[] scaleH;
}
