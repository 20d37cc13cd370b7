/*
 * Asset describing how a group plays: its play mode, its child voices or containers, its repeat
 * behaviour and whether sound holds the emitter's position.
 */
using UnityEngine;

namespace Jalrevia
{
	[CreateAssetMenu(fileName = "New Audio Container", menuName = "Audio/Audio Container")]
	public class AudioContainer : AudioObject
	{
		public enum AudioContainerTypes
		{
			Single,
			Random,
			Sequence,
			Blend
		}

		[Tooltip("The type of container this is (defines play method).")]
		public AudioContainerTypes containerType;
		[Tooltip("The containers or voices this container holds.")]
		public AudioObject[] audioObjects;
		[Tooltip("Should the container repeat itself?")]
		public bool repeat;
		public AudioRepeatType repeatType;
		[Tooltip("How long should the container wait before repeating.")]
		public float containerRepeatDelay;

		[Header("Positioning")]
		public bool holdEmitterPosition;

		public enum AudioRepeatType
		{
			WaitForEnd, TriggerDelay
		}
	}
}
