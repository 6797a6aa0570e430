/*
 * Connects two players through Google Play Games real-time multiplayer and relays messages for
 * TestGPGSMultiLogick. ConnectGame asks for a quick match with exactly one opponent, and the
 * listener callbacks then pick the host by participant order, report the result, and send the
 * local avatar URL as a reliable message. Incoming messages go to the reliable or unreliable
 * handler by their flag, OnRealTimeMessageTransmitted broadcasts outgoing ones, and failures or
 * peer loss end the game and leave the room.
 */
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

public class GPGSMultiplayer : MonoBehaviour, RealTimeMultiplayerListener
{
    public bool thisHost = false;
    public bool connect;

    bool showingWaitingRoom = false;

    public string nameOtherPlayer = string.Empty;


    /// <summary>
    /// Requests a quick match with one minimum and one maximum opponent, using numberAirplane as
    /// the variant; only players with the same variant are matched. Nothing happens when not signed
    /// in.
    /// </summary>
    public void ConnectGame(uint numberAirplane)
    {
        if (MyManagerGPS.ReturnIsConnecting())
        {
            PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 1, numberAirplane, this);
        }
    }

    public void OnRoomSetupProgress(float progress)
    {
        if (!showingWaitingRoom)
        {
            showingWaitingRoom = true;
        }
        Debug.Log("Loading: " + progress);
    }

    public void OnRoomConnected(bool success)
    {
        if (success)
        {
            List<Participant> participants = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();

            foreach (Participant p in participants) {
                Debug.Log("Participiant: " + p.ParticipantId);
            }

            Participant self = PlayGamesPlatform.Instance.RealTime.GetSelf();
            Debug.Log("YOU ID: " + self.ParticipantId);


            // The participant first in the connected list becomes host; both devices use this
            // rule, so one host results when they see the same order.
            if (participants[0].ParticipantId == self.ParticipantId)
            {
                thisHost = true;
                nameOtherPlayer = participants[1].DisplayName;
            }
            else {
                nameOtherPlayer = participants[0].DisplayName;
            }

            connect = true;
            TestGPGSMultiLogick.tgml.InfoConnect(connect, nameOtherPlayer);

            // Sends the avatar URL as ASCII bytes through InputData with the extra flag set to
            // true.
            if (self.Player != null)
            {
                List<byte> avatarName = new List<byte>();
                avatarName.AddRange(System.Text.Encoding.ASCII.GetBytes(self.Player.AvatarURL));

                TestGPGSMultiLogick.tgml.InputData(1, avatarName, true); // Посылаются данные на старте игры
                Debug.Log(self.Player.AvatarURL);
            }
            else {
                Debug.Log("PLAYER NULL");
            }
        }
        else {
            connect = false;
            TestGPGSMultiLogick.tgml.InfoConnect(connect, nameOtherPlayer);

            this.MyLeaveRoom();
        }
    }

    public void OnPeersConnected(string[] participantIds)
    {
        Debug.Log("OnPeersConnected");

    }

    /// <summary>
    /// Losing the peer ends the game with reason "pD" and leaves the room.
    /// </summary>
    public void OnPeersDisconnected(string[] participantIds)
    {
        Debug.Log("OnPreersDisconnected");
        this.connect = false;
        TestGPGSMultiLogick.tgml.LogickEndGame("pD");
        MyLeaveRoom();
    }

    public void OnParticipantLeft(Participant part)
    {
        Debug.Log("OnParticipantLeft");
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {

        // Reliable messages go to ReceivedLogickReliable, unreliable ones to ReceivedLogick.
        if (isReliable)
        {
            gameObject.GetComponent<TestGPGSMultiLogick>().ReceivedLogickReliable(data);
        }
        else {
            gameObject.GetComponent<TestGPGSMultiLogick>().ReceivedLogick(data);
        }
    }

    /// <summary>
    /// Broadcasts a packet to every other participant, unreliable by default.
    /// </summary>
    public void OnRealTimeMessageTransmitted(byte[] data, bool reliable = false)
    {
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(reliable, data);
    }

    // метод для выхода из комнаты ожидания
    public void MyLeaveRoom()
    {
        Debug.Log("MyLeaveRoom");
        this.connect = false;
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
    }

    public void OnLeftRoom()
    {
        Debug.Log("OnLeftRoom");
        this.connect = false;
    }
}
