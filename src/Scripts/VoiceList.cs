/*
 * Holds the Voice entries set in the inspector; no logic.
 */
using UnityEngine;

[System.Serializable]
//ボイスリスト
public class VoiceList : MonoBehaviour
{
 public Voice[] Id;
}
