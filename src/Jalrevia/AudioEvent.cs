/*
 * Asset holding an ordered list of actions that AudioComponent.Post runs in sequence. Post here
 * passes the event and its target to AudioManager.PostEvent.
 */
using UnityEngine;

namespace Jalrevia
{
	[CreateAssetMenu(fileName = "New Audio Event", menuName = "Audio/Audio Event")]
	public class AudioEvent : ScriptableObject
	{
		[Tooltip("Actions that this audio event should execute.")]
		public AudioAction[] audioActions;

		[System.Serializable]
		public struct AudioAction
		{
			/// <summary>
			/// AudioComponent reads only the field its action needs. Play and Stop use
			/// audioContainer, PostEvent uses audioEvent, and StopAll uses neither.
			/// </summary>
			public AudioContainer audioContainer;
			public AudioEvent audioEvent;
			public ContainerAction containerAction;
		}

		public enum ContainerAction
		{
			Play,
			Stop,
			StopAll,
			PostEvent
		}

		public void Post(GameObject gameObject)
		{
			AudioManager.PostEvent(this, gameObject);
		}
	}
}
