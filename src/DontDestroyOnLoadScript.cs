/*
 * Keeps its GameObject alive across scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoadScript : MonoBehaviour
{
	public DontDestroyOnLoadScript()
	{
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
