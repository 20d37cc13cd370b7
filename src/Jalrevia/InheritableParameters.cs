namespace Jalrevia
{
	/// <summary>
	/// What a container passes down to what it plays.
	/// </summary>
	public struct InheritableParameters
	{
		public static readonly InheritableParameters DEFAULT = new InheritableParameters { volume = 1 };

		public float volume;
	}
}
