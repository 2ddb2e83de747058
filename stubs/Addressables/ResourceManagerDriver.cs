// Stand-in for Addressables' ResourceManager update loop (UnityEngine.ResourceManagement): a hidden DontDestroyOnLoad object whose Update
// completes the catalogue's pending operations on the frame after they were queued.
using System;
using System.Collections.Generic;

namespace UnityEngine.ResourceManagement
{
    internal abstract class PendingOperation
    {
        internal int queuedFrame;
        internal bool released;

        // Advances the operation; true once it has completed.
        internal abstract bool Step();
    }

    internal sealed class ResourceManagerDriver : MonoBehaviour
    {
        static ResourceManagerDriver s_Instance;
        static readonly List<PendingOperation> s_Pending = new List<PendingOperation>();

        internal static void Enqueue(PendingOperation op)
        {
            if (s_Instance == null)
            {
                // A destroyed driver means the engine was reset: what was pending belonged to the old run.
                s_Pending.Clear();
                var go = new GameObject("[ResourceManager]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<ResourceManagerDriver>();
            }
            op.queuedFrame = Time.frameCount;
            s_Pending.Add(op);
        }

        internal static void Clear()
        {
            s_Pending.Clear();
        }

        void Update()
        {
            foreach (var op in s_Pending.ToArray())
            {
                if (op.queuedFrame >= Time.frameCount)
                    continue;
                bool done;
                try
                {
                    done = op.Step();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                }
                if (done)
                    s_Pending.Remove(op);
            }
        }
    }
}
