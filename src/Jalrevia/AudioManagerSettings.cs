using UnityEngine;

namespace Jalrevia
{
	/// <summary>
	/// Settings asset of the audio manager.
	/// </summary>
	[CreateAssetMenu(fileName = "Audio Manager Settings", menuName = "Audio/Audio Manager Settings")]
	public class AudioManagerSettings : ScriptableObject
	{
		private static AudioManagerSettings _instance;
		public static AudioManagerSettings Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = CreateInstance<AudioManagerSettings>();
				}

				return _instance;
			}
		}
	}
}
