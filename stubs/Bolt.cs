// Stand-in for Photon Bolt's library part, the network layer. This process is the host: events are
// delivered in-process to every listener in the scene (loopback), entities are owned here, and
// BoltNetwork.Instantiate clones the prefab registered for a PrefabId and attaches it.
using System;
using System.Collections.Generic;
using UnityEngine;
using Bolt;

public static class BoltNetwork
{
    static readonly Dictionary<int, GameObject> prefabs = new Dictionary<int, GameObject>();

    /// <summary>
    /// Defaults to true, so code runs as the host with no session started; real Bolt reports false
    /// until a server starts.
    /// </summary>
    public static bool isServer { get; set; } = true;
    public static bool isClient { get; set; }
    public static BoltConnection server { get; set; }
    public static float serverTime => Time.time;

    public static void RegisterPrefab(PrefabId prefabId, GameObject prefab)
    {
        prefabs[prefabId.Value] = prefab;
    }

    public static BoltEntity Instantiate(PrefabId prefabId, IProtocolToken token, Vector3 position, Quaternion rotation)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefabs[prefabId.Value], position, rotation);
        BoltEntity entity = go.GetComponent<BoltEntity>() ?? go.AddComponent<BoltEntity>();
        entity.attachToken = token;
        foreach (EntityBehaviour behaviour in go.GetComponents<EntityBehaviour>()) behaviour.Attached();
        return entity;
    }
}

public class BoltConnection
{
    public float PingNetwork { get; set; }
}

public static class BoltConsole
{
    public static void Write(string line)
    {
        Console.WriteLine(line);
    }
}

public class BoltEntity : MonoBehaviour
{
    public bool isOwner { get; set; } = true;
    public IProtocolToken attachToken;
}

public static class PhotonPoller
{
    public static IProtocolToken hostInfo;

    public static void UpdateHostInfo(IProtocolToken token)
    {
        hostInfo = token;
    }
}

namespace Bolt
{
    public interface IProtocolToken
    {
    }

    public enum GlobalTargets { Everyone, Others, OnlyServer, AllClients }

    public struct PrefabId
    {
        public int Value;

        public PrefabId(int value) { Value = value; }
    }

    public abstract class Event
    {
        public GlobalTargets targets = GlobalTargets.Everyone;

        /// <summary>Delivers the event to every listener in the scene.</summary>
        public void Send()
        {
            // The targets field is never read, so every listener gets the event, whereas real Bolt
            // routes by it.
            foreach (GlobalEventListenerBase listener in UnityEngine.Object.FindObjectsOfType<GlobalEventListenerBase>()) Dispatch(listener);
        }

        protected abstract void Dispatch(GlobalEventListenerBase listener);
    }

    public abstract class GlobalEventListenerBase : MonoBehaviour
    {
    }

    public abstract class EntityBehaviour : MonoBehaviour
    {
        public BoltEntity entity => GetComponent<BoltEntity>();

        public virtual void Attached()
        {
        }
    }

    public abstract class EntityBehaviour<TState> : EntityBehaviour
    {
        public TState state;
    }
}
