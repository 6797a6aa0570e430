/*
 * The quest pools read from Resources/Quests.json; slot 0 draws from lowQuestion, 1 from
 * normalQuestion and 2 from hightQuestion.
 */
[System.Serializable]
public class AllQuestion {
    public Question[] lowQuestion;
    public Question[] normalQuestion;
    public Question[] hightQuestion;
}
