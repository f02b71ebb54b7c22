// The Unity player's part for native plug-ins: it gives them UnitySendMessage(object, method, message),
// whose messages reach the named scene object's method at the start of the next frame, as in Unity.
// The plug-in here is the login/pay SDK's helper (gangaOnlineUnityHelper, built beside the player).
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Player
{
    public static class NativePlugins
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void SendMessageFn(IntPtr obj, IntPtr method, IntPtr msg);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void SetSendMessageFn(IntPtr fn);

        // kept alive for as long as the plug-in may call it
        static readonly SendMessageFn sendMessage = UnitySendMessage;
        static readonly ConcurrentQueue<string[]> queue = new ConcurrentQueue<string[]>();

        static void UnitySendMessage(IntPtr obj, IntPtr method, IntPtr msg)
        {
            queue.Enqueue(new[] { Marshal.PtrToStringUTF8(obj), Marshal.PtrToStringUTF8(method), Marshal.PtrToStringUTF8(msg) });
        }

        /// <summary>Hands UnitySendMessage to the SDK helper the scripts import.</summary>
        public static void Start()
        {
            IntPtr lib = NativeLibrary.Load("gangaOnlineUnityHelper", typeof(yj_sdk).Assembly, DllImportSearchPath.AssemblyDirectory);
            IntPtr set = NativeLibrary.GetExport(lib, "UnitySetSendMessage");
            Marshal.GetDelegateForFunctionPointer<SetSendMessageFn>(set)(Marshal.GetFunctionPointerForDelegate(sendMessage));
        }

        /// <summary>Delivers the messages sent since the last frame.</summary>
        public static void Deliver()
        {
            string[] m;
            while (queue.TryDequeue(out m))
            {
                GameObject go = GameObject.Find(m[0]);
                if (go == null) { Debug.LogError("UnitySendMessage: object " + m[0] + " not found"); continue; }
                go.SendMessage(m[1], m[2], SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
