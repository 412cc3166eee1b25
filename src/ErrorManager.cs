using UnityEngine;

/// <summary>
/// Holds no state, and both Unity callbacks are empty.
/// </summary>
public class ErrorManager : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
