// Stands in for the legacy Unity Ads API: it shows nothing and reports the ad watched to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) => isInitialized = true;

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions?.resultCallback == null) return;
            // the result comes when the ad has ended: on the next frame
            if (runner == null)
            {
                GameObject go = new GameObject("Advertisement");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            runner.pending.Add(showOptions.resultCallback);
        }

        static Runner runner;

        class Runner : MonoBehaviour
        {
            internal readonly List<Action<ShowResult>> pending = new List<Action<ShowResult>>();

            void Update()
            {
                Action<ShowResult>[] due = pending.ToArray();
                pending.Clear();
                foreach (Action<ShowResult> callback in due) callback(ShowResult.Finished);
            }
        }
    }
}
