/*
 * Stand-in for Google Play's real-time multiplayer room: two copies of the game on this machine
 * meet over loopback UDP. The first player waits on the room port (a setting), the second joins it;
 * the waiting player is listed first. Each datagram starts with one byte: J join, W welcome,
 * R reliable message, U unreliable message, L leave. Everything the listener hears is handed to it
 * on the engine's main thread, from a frame.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public class Player
    {
        public string AvatarURL { get; internal set; } = string.Empty;
    }

    public class Participant
    {
        public string ParticipantId { get; internal set; }
        public string DisplayName { get; internal set; }
        public Player Player { get; internal set; }
    }
}

namespace GooglePlayGames
{
    public class RealTimeRoom
    {
        UdpClient socket;
        IPEndPoint peer;
        RealTimeMultiplayerListener listener;
        List<Participant> participants = new List<Participant>();
        Participant self;

        static Participant Make(string id, string name) =>
            new Participant { ParticipantId = id, DisplayName = name, Player = new Player() };

        /// <summary>
        /// minOpponents, maxOpponents and variant are ignored. The room always holds two copies of
        /// the game on this machine, whereas the service matched players by these values.
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            this.listener = listener;
            participants = new List<Participant>();
            peer = null;
            try
            {
                socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, PlayGamesPlatform.RoomPort));
                self = Make("p1", PlayGamesPlatform.PlayerName);
                UnityEngine.Debug.Log("Room: waiting for an opponent on port " + PlayGamesPlatform.RoomPort);
            }
            catch (SocketException)
            {
                socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
                self = Make("p2", PlayGamesPlatform.PlayerName);
                peer = new IPEndPoint(IPAddress.Loopback, PlayGamesPlatform.RoomPort);
                Send('J', Encoding.UTF8.GetBytes(self.DisplayName));
            }
            listener.OnRoomSetupProgress(20);
            UdpClient mine = socket;
            Task.Run(() => Receive(mine));
        }

        void Receive(UdpClient from)
        {
            while (true)
            {
                IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                byte[] packet;
                try { packet = from.Receive(ref sender); } catch (Exception) { return; }
                if (packet.Length == 0) continue;
                byte[] data = new byte[packet.Length - 1];
                Array.Copy(packet, 1, data, 0, data.Length);
                Engine.Post(() => Handle(from, (char)packet[0], data, sender));
            }
        }

        void Handle(UdpClient from, char kind, byte[] data, IPEndPoint sender)
        {
            if (from != socket) return;
            switch (kind)
            {
                case 'J':
                    if (peer != null) return;
                    peer = sender;
                    participants = new List<Participant> { self, Make("p2", Encoding.UTF8.GetString(data)) };
                    Send('W', Encoding.UTF8.GetBytes(self.DisplayName));
                    Connected();
                    break;
                case 'W':
                    participants = new List<Participant> { Make("p1", Encoding.UTF8.GetString(data)), self };
                    Connected();
                    break;
                case 'R':
                case 'U':
                    listener.OnRealTimeMessageReceived(kind == 'R', Other().ParticipantId, data);
                    break;
                case 'L':
                    listener.OnPeersDisconnected(new[] { Other().ParticipantId });
                    break;
            }
        }

        void Connected()
        {
            listener.OnRoomSetupProgress(100);
            listener.OnRoomConnected(true);
        }

        Participant Other() => participants.Find(p => p != self);

        void Send(char kind, byte[] data)
        {
            byte[] packet = new byte[data.Length + 1];
            packet[0] = (byte)kind;
            Array.Copy(data, 0, packet, 1, data.Length);
            try { socket.Send(packet, packet.Length, peer); } catch (Exception) { }
        }

        public List<Participant> GetConnectedParticipants() => participants;
        public Participant GetSelf() => self;

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            // Reliable and unreliable messages both go as single UDP datagrams. A reliable one can
            // therefore be lost or arrive out of order here, unlike the service's reliable
            // messages.
            if (socket != null && peer != null) Send(reliable ? 'R' : 'U', data);
        }

        public void LeaveRoom()
        {
            if (socket == null) return;
            if (peer != null) Send('L', new byte[0]);
            socket.Close();
            socket = null;
            peer = null;
            RealTimeMultiplayerListener left = listener;
            Engine.Post(() => left.OnLeftRoom());
        }
    }
}
