namespace RepairMachine
{
    /// <summary>
    /// 提交答案后服务器的回复
    /// </summary>
    public class ScoreResponse
    {
        public int code;
        public string msg;
    }
}
