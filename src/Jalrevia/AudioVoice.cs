using UnityEngine;

namespace Jalrevia
{
	/// <summary>
	/// A voice: one clip, played at its volume.
	/// </summary>
	[CreateAssetMenu(fileName = "New Audio Voice", menuName = "Audio/Audio Voice")]
	public class AudioVoice : AudioObject
	{
		public AudioClip audioClip;
		public float volume = 1;
	}
}
