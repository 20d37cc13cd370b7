/*
 * Post runs an AudioEvent's actions in order. A Play action takes an AudioInstance from
 * AudioManager's pool, adds it to activeInstances and activates it with this component, the
 * container and a per-container index. Stop stops instances built from the named container,
 * StopAll stops every listed instance, and PostEvent runs a nested event inline. LateUpdate
 * advances each listed instance once per frame. PoolAudioSource takes an AudioSource from the
 * manager's shared pool, or creates one, and either places it at the emitter or parents it to the
 * emitter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalrevia
{
	/// <summary>
	/// Component that plays and manipulates audio.
	/// </summary>
	public class AudioComponent : MonoBehaviour
	{
		/// <summary>
		/// Instances started by Post. LateUpdate ticks each one, and the Stop actions find them by
		/// their base container.
		/// </summary>
		public List<AudioInstance> activeInstances = new List<AudioInstance>();
		/// <summary>
		/// Index handed to ActivateAudioInstance for each container. It is created as 0 the first
		/// time this component plays that container.
		/// </summary>
		public Dictionary<AudioContainer, int> lastPlayedIndexes = new Dictionary<AudioContainer, int>();

		/// <summary>
		/// Tells the component to post an event.
		/// </summary>
		public void Post(AudioEvent audioEvent)
		{
			for (int i = 0; i < audioEvent.audioActions.Length; i++)
			{
				AudioEvent.AudioAction action = audioEvent.audioActions[i];
				switch (action.containerAction)
				{
					case AudioEvent.ContainerAction.Play: //Plays
						if (action.audioContainer == null)
						{
							AudioLogger.LogWarningFormat("Audio action {0} of {1} wasn't assigned a container.", i, audioEvent.name);
							// Continue moves to the next action, so one unassigned action does not
							// stop the rest of the event.
							continue;
						}
						// Creates the entry so the dictionary read in the activation call below
						// cannot throw for a container not seen before.
						if (!lastPlayedIndexes.ContainsKey(action.audioContainer))
						{
							lastPlayedIndexes.Add(action.audioContainer, 0);
						}
						var audioInstance = AudioManager.Instance.PoolAudioInstance();
						activeInstances.Add(audioInstance);
						audioInstance.ActivateAudioInstance(this, action.audioContainer, lastPlayedIndexes[action.audioContainer], InheritableParameters.DEFAULT);
						break;
					case AudioEvent.ContainerAction.Stop: //Stops the audio.
						if (action.audioContainer == null)
						{
							AudioLogger.LogWarningFormat("Audio action {0} of {1} wasn't assigned a container.", i, audioEvent.name);
							continue;
						}
						// Only instances whose base container is this same asset are stopped.
						// Others keep playing.
						for (int j = 0; j < activeInstances.Count; j++)
						{
							if (activeInstances[j].baseAudioContainer == action.audioContainer)
							{
								activeInstances[j].Stop();
							}
						}
						break;
					case AudioEvent.ContainerAction.StopAll: //Stops all audio from this component
						for (int j = 0; j < activeInstances.Count; j++)
						{
							activeInstances[j].Stop();
						}
						break;
					case AudioEvent.ContainerAction.PostEvent:
						if (action.audioEvent == null)
						{
							AudioLogger.LogWarningFormat("Audio action {0} of {1} wasn't assigned an event.", i, audioEvent.name);
							continue;
						}
						// The nested event runs completely before the next action of this event,
						// so action order holds across nesting.
						Post(action.audioEvent);
						break;
				}
			}
		}

		void LateUpdate()
		{
			for (int i = 0; i < activeInstances.Count; i++)
			{
				// LateUpdate runs after every Update, so instances posted during this frame's
				// Update are ticked in the same frame.
				activeInstances[i].UpdateInstance(Time.deltaTime);
			}
		}

		/// <summary>
		/// Gets an audiosource from the pool.
		/// </summary>
		public AudioSource PoolAudioSource(bool holdPosition)
		{
			AudioSource pooledAudioSource;
			if (AudioManager.Instance.pooledAudioSources.Count > 0)
			{
				// Takes the first pooled source and removes it from the list, so it cannot be
				// handed out twice.
				pooledAudioSource = AudioManager.Instance.pooledAudioSources[0];
				AudioManager.Instance.pooledAudioSources.Remove(pooledAudioSource);
			}
			else
			{
				// When the pool is empty, a new GameObject is created and named after this emitter
				// plus " audiosource".
				pooledAudioSource = new GameObject(gameObject.name + " audiosource").AddComponent<AudioSource>();
			}
			if (holdPosition)
			{
				// Only copies the emitter's current position. Without parenting here, the source
				// does not follow the emitter afterwards.
				pooledAudioSource.transform.position = transform.position;
			}
			else
			{
				pooledAudioSource.transform.SetParent(transform);
			}
			return pooledAudioSource;
		}
	}
}
