/*
 * Declares an empty serializable MonoBehaviour component with no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class _BBSpost : MonoBehaviour{
}
