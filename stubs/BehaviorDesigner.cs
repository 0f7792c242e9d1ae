// Stand-in for Behavior Designer: a BehaviorTree component runs the tasks of its ExternalBehavior
// in order each frame (OnStart once, OnUpdate until Success or Failure); when the last one is done
// every task gets OnBehaviorComplete and the tree starts over.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    using BehaviorDesigner.Runtime.Tasks;

    public class ExternalBehavior
    {
        public List<Task> tasks = new List<Task>();
    }

    public class BehaviorTree : MonoBehaviour
    {
        public ExternalBehavior ExternalBehavior { get; set; }
        int current;
        bool started;

        void Update()
        {
            if (ExternalBehavior == null) return;
            List<Task> tasks = ExternalBehavior.tasks;
            while (current < tasks.Count)
            {
                Task task = tasks[current];
                task.owner = gameObject;
                if (!started)
                {
                    started = true;
                    task.OnStart();
                }
                if (task.OnUpdate() == TaskStatus.Running) return;
                current++;
                started = false;
            }
            foreach (Task task in tasks) task.OnBehaviorComplete();
            current = 0;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        internal GameObject owner;

        protected T GetComponent<T>() { return owner.GetComponent<T>(); }

        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnBehaviorComplete() { }
    }

    public abstract class Action : Task
    {
    }
}
