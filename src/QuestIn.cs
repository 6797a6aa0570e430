/*
 * The three daily quests: whether the board was opened, which are done (coQue) and paid (aRe), and
 * the time stamp of the batch (ty).
 */
[System.Serializable]
public class QuestIn {
    public bool open;
    public bool[] coQue = new bool[3];
    public bool[] aRe = new bool[3];
    public TestClass[] testClass = { new TestClass(), new TestClass(), new TestClass() };
    public TimeYandex ty = new TimeYandex();
}
