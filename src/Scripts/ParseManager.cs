/*
 * Declares an empty serializable MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

[System.Serializable]
public class ParseManager : MonoBehaviour{
}
