using System.Collections.Generic;
using UnityEngine;

namespace Jalrevia
{
	/// <summary>
	/// One playing of a container on an emitter: its sources, the instances of its child containers
	/// and its repeat. Ended or stopped instances give their sources back to the manager's pool.
	/// </summary>
	public class AudioInstance
	{
		public AudioContainer baseAudioContainer;

		AudioComponent _audioComponent;
		InheritableParameters _parameters;
		List<AudioSource> _audioSources = new List<AudioSource>();
		List<AudioInstance> _childInstances = new List<AudioInstance>();
		float _repeatTimer;
		bool _stopped;

		bool IsPlaying => _audioSources.Exists(source => source.isPlaying) || _childInstances.Exists(child => child.IsPlaying);

		public void ActivateAudioInstance(AudioComponent audioComponent, AudioContainer audioContainer, int startIndex, InheritableParameters parameters)
		{
			_audioComponent = audioComponent;
			baseAudioContainer = audioContainer;
			_parameters = parameters;
			_repeatTimer = 0;
			_stopped = false;
			Play(startIndex);
		}

		void Play(int index)
		{
			AudioObject[] audioObjects = baseAudioContainer.audioObjects;
			switch (baseAudioContainer.containerType)
			{
				case AudioContainer.AudioContainerTypes.Single:
					PlayObject(audioObjects[0]);
					break;
				case AudioContainer.AudioContainerTypes.Random:
					PlayObject(audioObjects[Random.Range(0, audioObjects.Length)]);
					break;
				case AudioContainer.AudioContainerTypes.Sequence:
					PlayObject(audioObjects[index % audioObjects.Length]);
					_audioComponent.lastPlayedIndexes[baseAudioContainer] = (index + 1) % audioObjects.Length;
					break;
				case AudioContainer.AudioContainerTypes.Blend:
					foreach (AudioObject audioObject in audioObjects)
					{
						PlayObject(audioObject);
					}
					break;
			}
		}

		void PlayObject(AudioObject audioObject)
		{
			if (audioObject is AudioContainer container)
			{
				AudioInstance child = AudioManager.Instance.PoolAudioInstance();
				_childInstances.Add(child);
				child.ActivateAudioInstance(_audioComponent, container, NextIndex(container), _parameters);
			}
			else if (audioObject is AudioVoice voice)
			{
				AudioSource audioSource = _audioComponent.PoolAudioSource(baseAudioContainer.holdEmitterPosition);
				audioSource.clip = voice.audioClip;
				audioSource.volume = _parameters.volume * voice.volume;
				audioSource.Play();
				_audioSources.Add(audioSource);
			}
		}

		int NextIndex(AudioContainer container)
		{
			_audioComponent.lastPlayedIndexes.TryGetValue(container, out int index);
			return index;
		}

		/// <summary>
		/// Gives back the sources that ended, repeats as the container says, and ends once nothing
		/// plays.
		/// </summary>
		public void UpdateInstance(float deltaTime)
		{
			if (!_stopped)
			{
				foreach (AudioInstance child in _childInstances.ToArray())
				{
					child.UpdateInstance(deltaTime);
					if (child._stopped)
					{
						_childInstances.Remove(child);
						AudioManager.Instance.pooledAudioInstances.Add(child);
					}
				}
				foreach (AudioSource audioSource in _audioSources.FindAll(source => !source.isPlaying))
				{
					ReleaseSource(audioSource);
				}
				_repeatTimer += deltaTime;
				if (baseAudioContainer.repeat && baseAudioContainer.repeatType == AudioContainer.AudioRepeatType.TriggerDelay)
				{
					if (_repeatTimer >= baseAudioContainer.containerRepeatDelay)
					{
						_repeatTimer = 0;
						Play(NextIndex(baseAudioContainer));
					}
				}
				else if (!IsPlaying)
				{
					if (baseAudioContainer.repeat)
					{
						Play(NextIndex(baseAudioContainer));
					}
					else
					{
						Stop();
					}
				}
			}
			if (_stopped && _audioComponent.activeInstances.Remove(this))
			{
				AudioManager.Instance.pooledAudioInstances.Add(this);
			}
		}

		public void Stop()
		{
			_stopped = true;
			foreach (AudioSource audioSource in _audioSources.ToArray())
			{
				ReleaseSource(audioSource);
			}
			foreach (AudioInstance child in _childInstances)
			{
				child.Stop();
				AudioManager.Instance.pooledAudioInstances.Add(child);
			}
			_childInstances.Clear();
		}

		void ReleaseSource(AudioSource audioSource)
		{
			audioSource.Stop();
			audioSource.transform.SetParent(AudioManager.Instance.audioPool);
			AudioManager.Instance.pooledAudioSources.Add(audioSource);
			_audioSources.Remove(audioSource);
		}
	}
}
