// Stands in for the Unity engine, which is not on this machine: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>
    /// Base class of the scripts that the engine attaches to scene objects.
    /// </summary>
    public class MonoBehaviour
    {
    }

    /// <summary>
    /// Random numbers, backed by System.Random.
    /// </summary>
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>
        /// Returns an int from min up to max, max excluded; min when both are equal.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    /// <summary>
    /// A 2D vector.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// Math helpers.
    /// </summary>
    public static class Mathf
    {
        public static int Min(int a, int b)
        {
            return System.Math.Min(a, b);
        }
    }

    /// <summary>
    /// Writes messages to the console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}
