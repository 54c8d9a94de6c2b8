using System.Collections.Generic;

namespace RepairMachine
{
    /// <summary>
    /// 登录成功后服务器返回的考生信息
    /// </summary>
    public class UserInfo
    {
        /// <summary> 考生ID </summary>
        public int id;
        /// <summary> 身份证号 </summary>
        public string idNumber;
        /// <summary> 准考证号 </summary>
        public string exNumber;
        /// <summary> 姓名 </summary>
        public string name;
        /// <summary> 分组ID </summary>
        public int group_id;
        /// <summary> 是否已验证 </summary>
        public string verified;
        /// <summary> 教师机地址（ip:端口），视频上传地址 </summary>
        public string tIp;
        /// <summary> 头像地址 </summary>
        public string img;
        /// <summary> 考试等级 </summary>
        public string cLevel;
        /// <summary> 已完成题目数 </summary>
        public int qNum;
        /// <summary> 身份（3：考试模式） </summary>
        public int identity;
        /// <summary> 剩余考试时间（秒） </summary>
        public int RemainingTime;
        /// <summary> 登录令牌 </summary>
        public string token;
        /// <summary> 试题列表 </summary>
        public List<QuestionData> questionData;
    }
}
