// Stand-in for Chronos, the time-control library: a Timekeeper component handing out clocks by key,
// whose times are Unity's times its time scale.
using System.Collections.Generic;
using UnityEngine;

namespace Chronos
{
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T instance { get; private set; }

        protected void Awake()
        {
            instance = (T)this;
        }
    }

    public class Timekeeper : Singleton<Timekeeper>
    {
        readonly Dictionary<string, GlobalClock> clocks = new Dictionary<string, GlobalClock>();

        public GlobalClock Clock(string key)
        {
            if (!clocks.TryGetValue(key, out GlobalClock clock)) clocks[key] = clock = new GlobalClock();
            return clock;
        }
    }

    public abstract class Clock
    {
        public float timeScale = 1;
        public float deltaTime => Time.deltaTime * timeScale;
        public float fixedDeltaTime => Time.fixedDeltaTime * timeScale;
    }

    public class GlobalClock : Clock
    {
    }
}
