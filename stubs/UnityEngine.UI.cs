// Stand-in for the engine's UnityEngine.UI namespace: plain data for the texts and buttons the
// scripts use; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class Button : Component
    {
        /// <summary>What a click runs, as the scene wires it.</summary>
        public Action onClick;
    }
}
