using GameFramework.Event;
using GameFramework;

namespace RepairMachine
{
    public class TaskShowEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(TaskShowEventArgs).GetHashCode();
        public override int Id => EventId;

        public string taskName { get; private set; }
        public string taskGuide { get; private set; }


        public static TaskShowEventArgs Craete(string taskName, string taskGuide)
        {
            TaskShowEventArgs taskShow = ReferencePool.Acquire<TaskShowEventArgs>();
            taskShow.taskName = taskName;
            taskShow.taskGuide = taskGuide;
            return taskShow;
        }

        public override void Clear()
        {
            taskName = null;
            taskGuide = null;
        }
    }
}
