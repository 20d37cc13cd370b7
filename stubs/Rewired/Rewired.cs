// Stand-in for the Rewired controller plug-in (it can't be had here): players by id whose buttons
// and axes answer what the host pressed or set.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players = new PlayerHelper();

        public class PlayerHelper
        {
            Dictionary<int, Player> byId = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!byId.TryGetValue(playerId, out Player player)) byId[playerId] = player = new Player();
                return player;
            }
        }
    }

    public class Player
    {
        Dictionary<string, int> pressed = new Dictionary<string, int>();
        Dictionary<string, float> axes = new Dictionary<string, float>();

        public bool GetButtonDown(string actionName) => pressed.TryGetValue(actionName, out int frame) && frame == Time.frameCount;
        public float GetAxis(string actionName) => axes.TryGetValue(actionName, out float value) ? value : 0;

        /// <summary>Host side: the button is down in the next frame.</summary>
        public void Press(string actionName) => pressed[actionName] = Time.frameCount + 1;

        public void SetAxis(string actionName, float value) => axes[actionName] = value;
    }
}
