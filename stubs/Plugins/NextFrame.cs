// Stands in for the native side of the SDKs, whose callbacks reach the game on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Plugins
{
    internal class NextFrame : MonoBehaviour
    {
        private static NextFrame instance;
        private static readonly List<Action> pending = new List<Action>();

        public static void Run(Action action)
        {
            if (instance == null)
            {
                pending.Clear();
                GameObject go = new GameObject("SDK callbacks");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<NextFrame>();
            }
            pending.Add(action);
        }

        void Update()
        {
            Action[] due = pending.ToArray();
            pending.Clear();
            foreach (Action action in due) action();
        }
    }
}
