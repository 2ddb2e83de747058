// Stand-in for Addressables' AsyncOperationHandle<T> (UnityEngine.ResourceManagement.AsyncOperations): a handle to an operation
// that the catalogue's hidden driver completes on a later frame; a coroutine may `yield return` it (it waits until done).
using System;
using System.Collections;
using UnityEngine.ResourceManagement;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        readonly AsyncOp<TObject> m_Op;

        internal AsyncOperationHandle(AsyncOp<TObject> op)
        {
            m_Op = op;
        }

        internal AsyncOp<TObject> Operation { get { return m_Op; } }

        // A default handle, or one whose operation was released, is not valid; it counts as done.
        public bool IsValid() { return m_Op != null && !m_Op.released; }

        public bool IsDone { get { return !IsValid() || m_Op.isDone; } }

        public TObject Result { get { return m_Op != null ? m_Op.result : default(TObject); } }

        public float PercentComplete { get { return m_Op != null && m_Op.isDone ? 1f : 0f; } }

        // Subscribing to a finished operation calls the handler at once, as the real handle does.
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (m_Op == null) return;
                if (m_Op.isDone) value(this);
                else m_Op.completed += value;
            }
            remove
            {
                if (m_Op != null) m_Op.completed -= value;
            }
        }

        object IEnumerator.Current { get { return null; } }

        bool IEnumerator.MoveNext() { return !IsDone; }

        void IEnumerator.Reset() { }
    }
}

namespace UnityEngine.ResourceManagement
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    // One pending operation of the catalogue: `load` runs on the frame after it was queued; when `ready` is set, the operation
    // then waits (frame by frame) until it returns true.
    internal sealed class AsyncOp<TObject> : PendingOperation
    {
        internal TObject result;
        internal bool isDone;
        internal Action<AsyncOperationHandle<TObject>> completed;
        internal Func<AsyncOp<TObject>, TObject> load;
        internal Func<bool> ready;
        bool m_Loaded;

        internal AsyncOperationHandle<TObject> Handle { get { return new AsyncOperationHandle<TObject>(this); } }

        internal override bool Step()
        {
            if (!m_Loaded)
            {
                m_Loaded = true;
                try
                {
                    result = load(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            if (ready != null && !ready())
                return false;
            Complete();
            return true;
        }

        internal void Complete()
        {
            isDone = true;
            var handlers = completed;
            completed = null;
            handlers?.Invoke(Handle);
        }
    }
}
