/*
 * One quest of a pool: its text in Russian, English and Ukrainian (formats with {0}) and what a
 * TestClass takes from it.
 */
[System.Serializable]
public class Question {
    public string descriptionQuest;
    public string descriptionQuestEN;
    public string descriptionQuestUK;
    public AllInfoGamer.QuestionNameFuction qnf;
    public AllInfoGamer.QuestionNameFuctionActive qnfa;
    public int number;
    public int coinVin;
    public bool multi;
    public bool multiS;
}
