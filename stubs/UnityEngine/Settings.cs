// Stand-in for the Unity engine: RenderSettings, LightmapSettings, QualitySettings, SystemInfo and
// the immediate-mode GUI. They hold plain values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static Material skybox { get; set; }
        public static float haloStrength { get; set; } = 0.5f;
        public static float flareStrength { get; set; } = 1f;
    }

    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    public static class QualitySettings
    {
        private static readonly string[] sNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        private static int sLevel = 3;

        public static string[] names
        {
            get { return (string[])sNames.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return sLevel;
        }

        public static void SetQualityLevel(int index)
        {
            sLevel = Math.Max(0, Math.Min(index, sNames.Length - 1));
        }

        /// <summary>
        /// This is a fixed value with no setter. In Unity the budget can be set, and it follows the
        /// quality level.
        /// </summary>
        public static int particleRaycastBudget
        {
            get { return 4; }
        }

        /// <summary>
        /// This is fixed at 0 with no setter, while Unity lets the sample count be set.
        /// </summary>
        public static int antiAliasing
        {
            get { return 0; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is fixed at "PC", unlike Unity, which reports the model of the device it runs on.
        /// </summary>
        public static string deviceModel
        {
            get { return "PC"; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }

    public static class GUI
    {
        // The texts of the labels and buttons drawn in the last OnGUI pass.
        public static readonly List<string> Shown = new List<string>();

        public static void Label(Rect position, string text)
        {
            Shown.Add(text);
        }

        // Nothing is drawn on a screen, so nothing is clicked.
        public static bool Button(Rect position, string text)
        {
            Shown.Add(text);
            return false;
        }
    }
}
