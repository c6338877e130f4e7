// Stand-in-only door of the Photon stand-in: lets a test play the other player, and delivers the PUN callbacks by name.
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonStandIn
{
    const BindingFlags k_Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    internal static readonly List<Photon.MonoBehaviour> s_Behaviours = new List<Photon.MonoBehaviour>();
    internal static readonly List<PhotonView> s_Views = new List<PhotonView>();
    internal static readonly List<(string Method, object[] Args)> s_SentRpcs = new List<(string, object[])>();
    internal static bool s_OfflineMode;
    internal static bool s_Connected;
    internal static Room s_Room;
    internal static Room s_OpenRoom;

    static readonly List<(string Name, object[] Args, int Frame)> s_Queue = new List<(string, object[], int)>();
    static Runner s_Runner;

    // The RPCs this side sent to Others, oldest first.
    public static IReadOnlyList<(string Method, object[] Args)> SentRpcs
    {
        get { Fresh(); return s_SentRpcs; }
    }

    // The other player opens a room that JoinRandomRoom finds if it fits the filter; the other player is its master client.
    public static void OpenRoom(Hashtable properties)
    {
        Fresh();
        s_OpenRoom = new Room(properties, false);
    }

    public static void OtherPlayerJoins()
    {
        Fresh();
        s_Room.PlayerCount = 2;
        Post("OnPhotonPlayerConnected", new PhotonPlayer());
    }

    // The local player is left alone and so becomes the master client.
    public static void OtherPlayerLeaves()
    {
        Fresh();
        s_Room.PlayerCount = 1;
        s_Room.m_LocalIsMaster = true;
        Post("OnPhotonPlayerDisconnected", new PhotonPlayer());
    }

    // The other player's RPC arrives: calls at once the [PunRPC] methods of that name beside the live PhotonViews.
    public static void DeliverRpc(string method, params object[] args)
    {
        s_Views.RemoveAll(x => x == null);
        foreach (PhotonView view in s_Views.ToArray())
        {
            foreach (Component component in view.gameObject.m_Components.ToArray())
            {
                if (!(component is UnityEngine.MonoBehaviour behaviour))
                {
                    continue;
                }
                foreach (MethodInfo rpc in behaviour.GetType().GetMethods(k_Methods))
                {
                    // Of overloads, the one whose parameters take the arguments, as PUN matches them.
                    if (rpc.Name == method && rpc.IsDefined(typeof(PunRPC)) && rpc.GetParameters().Length == args.Length)
                    {
                        rpc.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
                    }
                }
            }
        }
    }

    // A fresh start (StandIn.SetDataPath) destroys the runner: the stand-in's state goes with it.
    internal static void Fresh()
    {
        if (s_Runner != null)
        {
            return;
        }
        s_SentRpcs.Clear();
        s_Queue.Clear();
        s_OfflineMode = false;
        s_Connected = false;
        s_Room = null;
        s_OpenRoom = null;
        s_Runner = Runner.Create("PhotonStandIn", Deliver);
    }

    internal static void Post(string callback, params object[] args)
    {
        Fresh();
        s_Queue.Add((callback, args, UnityEngine.Engine.s_Frame));
    }

    // Each frame: sends the callbacks posted before it, by name, to every live Photon.MonoBehaviour.
    static void Deliver()
    {
        var callbacks = s_Queue.FindAll(x => x.Frame < UnityEngine.Engine.s_Frame);
        s_Queue.RemoveAll(x => x.Frame < UnityEngine.Engine.s_Frame);
        s_Behaviours.RemoveAll(x => x == null);
        foreach (var callback in callbacks)
        {
            foreach (Photon.MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour != null)
                {
                    UnityEngine.Engine.Send(behaviour, callback.Name, callback.Args);
                }
            }
        }
    }
}
