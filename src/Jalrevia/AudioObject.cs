using UnityEngine;

namespace Jalrevia
{
	/// <summary>
	/// Base asset of what a container holds: other containers, or voices.
	/// </summary>
	public class AudioObject : ScriptableObject
	{
	}
}
