/*
 * Lazily created audio singleton that attaches an AudioComponent to each GameObject posting sound
 * and keeps a reusable AudioInstance pool. Init must run before any post, or every PostEvent call
 * logs a warning and plays nothing. Objects are registered by instance ID on their first post and
 * reused from then on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalrevia
{
    public class AudioManager
    {
        private static AudioManager _instance;
        public static AudioManager Instance
        {
            get
            {
                // Plain class, not a MonoBehaviour, so the instance is built on first access and
                // lives independently of scenes.
                if(_instance == null)
                {
                    _instance = new AudioManager();
                }

                return _instance;
            }
        }

        public List<AudioInstance> pooledAudioInstances = new List<AudioInstance>();
        public List<AudioSource> pooledAudioSources = new List<AudioSource>();

        private Transform _audioPool;
        public Transform audioPool
        {
            get
            {
                if (_audioPool == null)
                {
                    // Created on first access and parented under the AudioInitializer, so it needs
                    // that initializer to exist at that moment.
                    _audioPool = new GameObject("Audio Sources Pool").transform;
                    _audioPool.SetParent(AudioInitializer.Instance.transform);
                }

                return _audioPool;
            }
        }

        /// <summary>
        /// Keyed by GetInstanceID, so each GameObject maps to one AudioComponent.
        /// </summary>
        private Dictionary<int, AudioComponent> registeredObjects = new Dictionary<int, AudioComponent>();

        public LoggingLevel loggingLevel;
        private bool _initialized;

        /// <summary>
        /// Copies the logging level and flags the manager as ready; both PostEvent overloads refuse
        /// to post until this has run.
        /// </summary>
        public void Init(AudioInitializer audioInitializer)
        {
            loggingLevel = audioInitializer.loggingLevel;
            _initialized = true;
        }

        //  POSTING METHODS  //

        public static void PostEvent(AudioEvent audioEvent, GameObject gameObject)
        {
            // Reports the null event with the target's name and returns before touching the
            // registry.
            if(audioEvent == null)
            {
                Debug.LogWarningFormat("Audio Manager : tried posting a null audio event on {0}", gameObject.name);
                return;
            }

            if(!Instance._initialized)
            {
                Debug.LogWarning("Audio Manager : the audio manager hasn't been initialized before posting an event. Did you add an audio initializer to your scene?");
                return;
            }

            int gameObjectID = gameObject.GetInstanceID();

            // Registration happens only on a first post; the check matters because Dictionary.Add
            // throws on a duplicate key.
            if (!Instance.registeredObjects.ContainsKey(gameObjectID))
            {
                Instance.RegisterGameObject(gameObject);
            }

            PostEvent(audioEvent, Instance.registeredObjects[gameObjectID]);
        }

        public static void PostEvent(AudioEvent audioEvent, AudioComponent audioComponent)
        {
            if(!Instance._initialized)
            {
                Debug.LogWarning("Audio Manager : the audio manager hasn't been initialized before posting an event. Did you add an audio initializer to your scene?");
                return;
            }

            // Initialization is checked again here because this overload can also be called
            // directly.
            audioComponent.Post(audioEvent);
        }

        //  REGISTRATION METHODS  //

        public void RegisterGameObject(GameObject gameObject)
        {
            // Adds a new component each call, so it should run at most once per object, which
            // PostEvent's key check ensures.
            AudioComponent audioComponent = gameObject.AddComponent<AudioComponent>();
            registeredObjects.Add(gameObject.GetInstanceID(), audioComponent);
        }

        //  POOLING METHODS  //

        public AudioInstance PoolAudioInstance()
        {
            // Takes the first pooled instance out of the list and hands it to the caller; with an
            // empty pool a fresh one is built instead.
            if(pooledAudioInstances.Count > 0)
            {
                AudioInstance instance = pooledAudioInstances[0];
                pooledAudioInstances.Remove(instance);
                return instance;
            }

            return new AudioInstance();
        }

        //  ENUMS  //

        public enum LoggingLevel
        {
            /// <summary>
            /// Silent, Debug and Verbose are copied from the initializer in Init.
            /// </summary>
            Silent,
            Debug,
            Verbose
        }
    }
}
