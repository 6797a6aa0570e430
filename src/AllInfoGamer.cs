using UnityEngine;
using System;

[Serializable]
public class TestClass {
    float rocCollBuf = 0;
    public int desc;
    public int coinVin;

    public int number;
    public int sN;
    public AllInfoGamer.QuestionNameFuction qnf;
    public AllInfoGamer.QuestionNameFuctionActive qnfa;
    public bool fA;
    public int sLN;
    public bool multi;
    public bool multiS;
    public void Recording(AllInfoGamer.QuestionNameFuction thisQnf) {
        if (thisQnf == qnf && MyManagerGPS.ReturnIsConnecting() && fA) {
            if (thisQnf == AllInfoGamer.QuestionNameFuction.rocketCollision) {
                rocCollBuf += 0.5f;
                sN += (int)rocCollBuf;

                if (rocCollBuf >= 1) { rocCollBuf = 0; }
            } else {
                sN++;
            }
        }
    }
    public void RecordingActive(AllInfoGamer.QuestionNameFuctionActive thisQnfa, bool b) {
        if (thisQnfa == qnfa && MyManagerGPS.ReturnIsConnecting()) {
            if (thisQnfa != AllInfoGamer.QuestionNameFuctionActive.boostActive) {
                if (b) {
                    if (!multi) {
                        sN = 0;
                    } else {
                        sN = sLN;
                    }
                }
                if (!b) {
                    sLN += sN - sLN;
                }
            }
            fA = b;
        }
    }
    public bool CheckQuestion() {
        bool mQ = false;
        if (number <= sN) {
            if (fA) {
                mQ = true;
            }
        }
        return mQ;
    }
}

[Serializable]
public class TimeYandex {
    public double time;
}

[Serializable]
public class TimeWorldClockApi {
    public long currentFileTime;
}
