/*
 * Message sent on MessageBroker from the toggle scripts to JewelryTaskForm, carrying an object's
 * name and its toggle state.
 */
namespace RepairMachine
{
    public class JewelryAnswer
    {
        public string questionName;

        public bool answer;

        public JewelryAnswer(string questionName,bool answer)
        {
            this.questionName = questionName;
            this.answer = answer;
        }
    }
}
