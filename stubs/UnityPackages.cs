// Stand-in for the parts of Unity beside the engine's core that the scripts use (events, Visual
// Scripting's ToHexString, TextMesh Pro's text), which are not available here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Rendering
{
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace Unity.VisualScripting
{
    public static class ColorExtensions
    {
        // RRGGBBAA, e.g. FF00FFFF for magenta.
        public static string ToHexString(this Color color) => Hex(color.r) + Hex(color.g) + Hex(color.b) + Hex(color.a);

        private static string Hex(float channel) => ((int)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f)).ToString("X2");
    }
}

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;
    }
}
