using UnityEngine;

namespace Jalrevia
{
	/// <summary>
	/// Logs as the audio manager's logging level allows: Silent prints nothing.
	/// </summary>
	public static class AudioLogger
	{
		public static void LogWarningFormat(string format, params object[] args)
		{
			if (AudioManager.Instance.loggingLevel != AudioManager.LoggingLevel.Silent)
			{
				Debug.LogWarningFormat(format, args);
			}
		}
	}
}
