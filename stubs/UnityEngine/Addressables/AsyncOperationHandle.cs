// Stand-in for the Addressables package's AsyncOperationHandle: plain, not the engine (completes on a later frame).
using System;
using System.Collections.Generic;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    // One load; the handles are views of it. Its work runs when it completes, at the start of a later frame.
    internal class AddressableOperation
    {
        private static readonly List<AddressableOperation> pending = new List<AddressableOperation>();

        private readonly Func<object> work;
        private readonly List<KeyValuePair<Delegate, Action>> callbacks = new List<KeyValuePair<Delegate, Action>>();
        internal object result;
        internal AsyncOperationStatus status;
        internal bool done;
        internal bool released;

        // work returns the result, or null for a failed load.
        internal AddressableOperation(Func<object> work)
        {
            this.work = work;
            pending.Add(this);
            Player.EarlyFrame -= Poll;
            Player.EarlyFrame += Poll;
        }

        private static void Poll()
        {
            // Operations started while these complete wait for the next frame.
            AddressableOperation[] due = pending.ToArray();
            pending.Clear();
            Player.EarlyFrame -= Poll;
            foreach (AddressableOperation op in due)
            {
                if (!op.released)
                {
                    op.Finish();
                }
            }
        }

        private void Finish()
        {
            try
            {
                result = work();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                result = null;
            }
            status = result != null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            done = true;
            foreach (KeyValuePair<Delegate, Action> callback in callbacks.ToArray())
            {
                // A throwing handler is logged and does not stop the others.
                try
                {
                    callback.Value();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            callbacks.Clear();
        }

        internal void AddCallback(Delegate key, Action invoke)
        {
            Check();
            // A callback added after completion runs at once, inside the add; Addressables instead
            // calls it on a later update.
            if (done)
            {
                invoke();
            }
            else
            {
                callbacks.Add(new KeyValuePair<Delegate, Action>(key, invoke));
            }
        }

        internal void RemoveCallback(Delegate key)
        {
            int i = callbacks.FindIndex(c => c.Key == key);
            if (i >= 0)
            {
                callbacks.RemoveAt(i);
            }
        }

        internal void Release()
        {
            Check();
            released = true;
            result = null;
            callbacks.Clear();
            pending.Remove(this);
        }

        internal void Check()
        {
            if (released)
            {
                throw new InvalidOperationException("Attempting to use an invalid operation handle");
            }
        }

        internal static void Check(AddressableOperation op)
        {
            if (op == null)
            {
                throw new InvalidOperationException("Attempting to use an invalid operation handle");
            }
            op.Check();
        }
    }

    /// <summary>
    /// Unlike the package's untyped handle, this one has no Status, Result or Completed, so it can
    /// only be passed on to Release.
    /// </summary>
    public struct AsyncOperationHandle
    {
        internal readonly AddressableOperation op;

        internal AsyncOperationHandle(AddressableOperation op)
        {
            this.op = op;
        }
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal readonly AddressableOperation op;

        internal AsyncOperationHandle(AddressableOperation op)
        {
            this.op = op;
        }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                AddressableOperation.Check(op);
                AsyncOperationHandle<TObject> self = this;
                op.AddCallback(value, () => value(self));
            }
            remove
            {
                AddressableOperation.Check(op);
                op.RemoveCallback(value);
            }
        }

        public AsyncOperationStatus Status
        {
            get
            {
                AddressableOperation.Check(op);
                return op.status;
            }
        }

        public TObject Result
        {
            get
            {
                AddressableOperation.Check(op);
                return op.result == null ? default(TObject) : (TObject)op.result;
            }
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle)
        {
            return new AsyncOperationHandle(handle.op);
        }
    }
}
