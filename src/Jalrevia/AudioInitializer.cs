using UnityEngine;

namespace Jalrevia
{
    [ExecuteInEditMode]
	public class AudioInitializer : MonoBehaviour
	{
		public AudioManagerSettings settings;
		public AudioManager.LoggingLevel loggingLevel;

		public static AudioInitializer Instance;

		/// <summary>
		/// Keeps a single instance across scene loads; later copies remove themselves.
		/// </summary>
		void Awake()
		{
			if (Instance)
			{
				DestroyImmediate(this);
				return;
			}
			Instance = this;

			DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// Runs in edit mode too, so the manager is initialised in the editor; a non-instance
		/// re-runs the duplicate check and initialises the manager if it becomes the instance.
		/// </summary>
		void OnEnable()
		{
			settings = AudioManagerSettings.Instance;
			if (Instance != this)
			{
				Awake();
			}
			if (Instance == this)
			{
				AudioManager.Instance.Init(this);
			}
		}
	}
}
