// Stands in for the engine's Time (not rebuilt): every frame lasts Host.frameTime.
namespace UnityEngine;

public static class Time
{
	public static float deltaTime => Host.frameTime;
	public static float time => (float)Host.time;
	public static int frameCount { get; internal set; }
}
