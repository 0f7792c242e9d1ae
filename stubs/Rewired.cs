// Stand-in for Rewired, the gamepad library: players whose axes and buttons the host sets.
// GetButtonDown is true only in the frame the button went down.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();

        public class PlayerHelper
        {
            readonly Dictionary<int, Player> all = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!all.TryGetValue(playerId, out Player p)) all[playerId] = p = new Player();
                return p;
            }

            internal void EndFrame()
            {
                foreach (Player p in all.Values) p.down.Clear();
            }

            internal void Clear()
            {
                all.Clear();
            }
        }
    }

    public class Player
    {
        readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        readonly HashSet<string> held = new HashSet<string>();
        internal readonly HashSet<string> down = new HashSet<string>();

        public float GetAxis(string actionName) { return axes.TryGetValue(actionName, out float v) ? v : 0; }
        public bool GetButton(string actionName) { return held.Contains(actionName) || down.Contains(actionName); }
        public bool GetButtonDown(string actionName) { return down.Contains(actionName); }

        public void SetAxis(string actionName, float value) { axes[actionName] = value; }

        /// <summary>Holds or releases a button; a press counts as down for the next frame.</summary>
        public void SetButton(string actionName, bool isHeld)
        {
            if (isHeld && held.Add(actionName)) down.Add(actionName);
            if (!isHeld) held.Remove(actionName);
        }
    }
}
