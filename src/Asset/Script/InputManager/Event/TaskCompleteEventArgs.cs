using GameFramework;
using GameFramework.Event;

namespace RepairMachine
{
    public class TaskCompleteEventArgs : GameEventArgs
    {
        public static readonly int EventId = typeof(TaskCompleteEventArgs).GetHashCode();
        public override int Id => EventId;

        public QuestionData questionData { get; private set; }

        public static TaskCompleteEventArgs Craete(QuestionData questionData)
        {
            TaskCompleteEventArgs taskComplete = ReferencePool.Acquire<TaskCompleteEventArgs>();
            taskComplete.questionData = questionData;
            return taskComplete;
        }

        public override void Clear()
        {
            questionData = null;
        }

    }
}
