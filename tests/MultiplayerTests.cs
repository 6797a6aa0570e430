/*
 * Plays matches against Peer, a loopback UDP socket that speaks the room's one-letter datagrams.
 * The game is started signed in and taken to MultiplayerScene. Either the Peer joins the game's
 * room port, so the game hosts, or the Peer binds that port first and the game joins it. Peer.Poll
 * has to run between stepped frames so that pings are answered and state packets are collected;
 * Peer.Until and Peer.Run interleave the two. The tests cover match start, the shield, the spawn
 * search, the end of a match, and whether a recorded host state rebuilds the plane, coin and
 * rocket on a joining game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>The other player of a match, spoken to over the room stand-in's datagrams (J, W, R, U, L).</summary>
sealed class Peer : IDisposable
{
    /// <summary>
    /// Bound on loopback, either to a free port or to the room port.
    /// </summary>
    readonly UdpClient udp;
    /// <summary>
    /// Destination of every Send; it is set by Join or by the sender of an incoming 'J'.
    /// </summary>
    IPEndPoint game;
    /// <summary>
    /// Sequence counter for unreliable packets; it is pre-incremented, so the first packet carries
    /// 1.
    /// </summary>
    int number;
    /// <summary>
    /// states keeps type-1 unreliable payloads and reliable keeps 'R' payloads, both without the
    /// kind byte.
    /// </summary>
    public readonly List<byte[]> states = new List<byte[]>(), reliable = new List<byte[]>();

    /// <summary>A peer that joins the game's room, or, with hosting, waits on the room port for the game to join.</summary>
    public Peer(bool hosting = false)
    {
        // Port 0 lets the system choose. Hosting binds RoomPort, which Play.Start has just picked
        // as free, so the game finds this peer there.
        udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, hosting ? PlayGamesPlatform.RoomPort : 0));
    }

    public void Join()
    {
        game = new IPEndPoint(IPAddress.Loopback, PlayGamesPlatform.RoomPort);
        Send('J', Encoding.UTF8.GetBytes("Rival"));
    }

    public void Send(char kind, byte[] data)
    {
        // Each datagram is the kind letter as one byte followed by the payload.
        byte[] packet = new byte[data.Length + 1];
        packet[0] = (byte)kind;
        data.CopyTo(packet, 1);
        udp.Send(packet, packet.Length, game);
    }

    /// <summary>An unreliable packet as TestGPGSMultiLogick.InputData frames it.</summary>
    public void Packet(byte type, byte[] body)
    {
        // The header is 13 bytes: type, a 4-byte counter, 4-byte Time.time and a 4-byte zero
        // float, all in the machine's BitConverter byte order. The body follows.
        List<byte> p = new List<byte> { type };
        p.AddRange(BitConverter.GetBytes(++number));
        p.AddRange(BitConverter.GetBytes(Time.time));
        p.AddRange(BitConverter.GetBytes(0f));
        p.AddRange(body);
        Send('U', p.ToArray());
    }

    /// <summary>Reads what came; welcomes a joining game and answers a host's pings as a client does.</summary>
    public void Poll()
    {
        // Drains only what has already arrived, so it never blocks a frame.
        while (udp.Available > 0)
        {
            IPEndPoint from = null;
            byte[] p = udp.Receive(ref from);
            byte[] data = p.Skip(1).ToArray();
            switch ((char)p[0])
            {
                // Remembering the sender and answering 'W' makes this peer the room the game
                // joined.
                case 'J': game = from; Send('W', Encoding.UTF8.GetBytes("Rival")); break;
                case 'R': reliable.Add(data); break;
                // A type-0 packet long enough to carry a body is a host's ping. Bytes 13–16, the
                // first four after the header, are echoed back in a type-0 packet, as a client
                // would answer.
                case 'U' when data[0] == 0 && data.Length >= 17: Packet(0, data.Skip(13).Take(4).ToArray()); break;
                case 'U' when data[0] == 1: states.Add(data); break;
            }
        }
    }

    public bool Until(Func<bool> done) => Play.Until(() => { Poll(); return done(); });

    public void Run(float seconds)
    {
        // Steps 60 frames per simulated second and polls before each one, so replies go out
        // between frames.
        for (float t = 0; t < seconds; t += 1f / 60) { Poll(); Engine.Frame(1f / 60); }
    }

    public void Dispose() { udp.Dispose(); }
}

public class MultiplayerTests
{
    static TestGPGSMultiLogick Logic => TestGPGSMultiLogick.tgml;

    static void EnterRoom()
    {
        // Commands.Execute is used instead of Play.Do so the loop below can step frames until the
        // scene change has happened. Then 0.1 s lets the new scene start.
        Commands.Execute("click ButtonMultiplayer");
        Assert.True(Play.Until(() => Play.Scene == "MultiplayerScene"));
        Engine.Run(0.1f);
    }

    static Peer MatchAsHost()
    {
        // Consent "1" starts signed in. The game reaches the room before the peer, so the peer's
        // join makes the game host.
        Play.Start("1");
        EnterRoom();
        Peer peer = new Peer();
        peer.Join();
        // The host starts the match only after the peer has answered pings.
        Assert.True(peer.Until(() => Logic.gameStart));
        return peer;
    }

    [Fact]
    public void JoiningPeerAnsweringPingsStartsTheMatch()
    {
        using (Peer peer = MatchAsHost())
        {
            Assert.True(Logic.GetComponent<GPGSMultiplayer>().thisHost);
            // The host sends the reliable packet {0, 115} to the client, and the last test replays
            // it to start a client.
            Assert.Contains(peer.reliable, r => r.SequenceEqual(new byte[] { 0, 115 }));
            Assert.Equal("Rival", Play.Text("TextOtherName"));
            Assert.Equal(-8, Logic.clone.transform.position.x, 0.01);
            peer.Run(0.5f);
            // Within 0.5 s the host must be streaming type-1 state packets, while PanelStart is
            // still showing and the clock reads 0:00.
            Assert.NotEmpty(peer.states);
            Assert.True(Play.Shown("PanelStart"));
            Assert.Equal("0:00", Play.Text("TextTime"));
            Play.NoErrors();
        }
    }

    [Fact]
    public void ShieldTakesOneHitAndTheNextShieldRunsItsFullTime()
    {
        using (Peer peer = MatchAsHost())
        {
            peer.Run(0.2f);
            ControlPlayerMultiplayer plane = Play.Player.GetComponent<ControlPlayerMultiplayer>();
            plane.Shield();
            peer.Run(0.2f);
            Play.Place("Rocket", Play.Player.transform.position);
            peer.Run(0.2f);
            // One rocket on the shielded plane removes the circle and clears dopFunctionActive.
            Assert.False(Play.Shown("ShieldCircle"));
            Assert.False(plane.dopFunctionActive);
            plane.Shield();
            // A second shield must still be up after almost its full tShield seconds, so nothing
            // left over from the first shield may cut it short.
            peer.Run(Play.Info.tShield - 0.2f);
            Assert.True(Play.Shown("ShieldCircle"));
            Play.NoErrors();
        }
    }

    [Fact]
    public void SpawnPointIsFoundBetweenPlayersOnBothSidesOfTheLastCoin()
    {
        Play.Start("1");
        EnterRoom();
        Logic.clone.transform.position = new Vector2(25, 0);
        Logic.clone2.transform.position = new Vector2(-25, 0);
        // The players sit at ±25 and the search runs around the origin within 30, so the point
        // found must be more than 15 from both. The fixed seed makes the search repeatable.
        UnityEngine.Random.InitState(14);
        MethodInfo search = typeof(InstObjectMultiplayer).GetMethod("PosSearch", BindingFlags.NonPublic | BindingFlags.Instance);
        // PosSearch is private, so it is found by reflection and run on a task; the 2 s wait makes
        // a search that never ends fail instead of hanging.
        Task<object> found = Task.Run(() => search.Invoke(Logic.cloneInstObject.GetComponent<InstObjectMultiplayer>(), new object[] { 30f, Vector2.zero }));
        Assert.True(found.Wait(2000));
        Vector2 at = (Vector2)found.Result;
        Assert.True(Vector2.Distance(at, Logic.clone.transform.position) > 15 && Vector2.Distance(at, Logic.clone2.transform.position) > 15);
    }

    [Theory]
    [InlineData("five coins", 31)]
    [InlineData("rival's five coins", 32)]
    [InlineData("rival leaves", 31)]
    public void MatchEndsOnFiveCoinsOrALeavingRival(string how, int text)
    {
        using (Peer peer = MatchAsHost())
        {
            // 1.2 s of play puts the time bonus at 1 or 2 seconds.
            peer.Run(1.2f);
            if (how == "five coins") Logic.hostCoin = 5;
            if (how == "rival's five coins") Logic.clientCoin = 5;
            if (how == "rival leaves") peer.Send('L', new byte[0]);
            Assert.True(peer.Until(() => Play.Shown("PanelEndGame")));
            Engine.Run(0.3f);
            Assert.False(Logic.gameStart);
            Assert.Equal(Play.Line(text), Play.Text("TextEnd"));
            if (text == 31)
            {
                // Score is seconds + hostCoin × 10 + 50; for example, 2 s with 5 coins gives 2 +
                // 50 + 50 = 102. The same value must be saved as yBS.
                int seconds = int.Parse(Play.Text("TextDeadTime").TrimStart('+')), score = seconds + Logic.hostCoin * 10 + 50;
                Assert.InRange(seconds, 1, 2);
                Assert.Equal("+50", Play.Text("TextDeadVS"));
                Assert.Equal(score.ToString(), Play.Text("TextDeadScore"));
                Assert.Equal(score, Play.Saved.yBS);
            }
            else Assert.Equal(0, Play.Info.yBS);
            Play.NoErrors();
        }
    }

    [Fact]
    public void HostStatePacketIsReadBackByTheJoiningSide()
    {
        // The first half records a state packet from a hosting game; the second half replays it to
        // a game that joins, with a new player.
        byte[] state = null;
        Vector2 plane, coin;
        byte coinId;
        short rocketId;
        using (Peer peer = MatchAsHost())
        {
            InstObjectMultiplayer spawner = Logic.cloneInstObject.GetComponent<InstObjectMultiplayer>();
            // Waits until a rocket id is assigned and a coin exists, so the recorded state carries
            // both.
            Assert.True(peer.Until(() => spawner.rIP.idRocket > 0 && GameObject.FindWithTag("Coin") != null));
            peer.Poll();
            // Clears old packets and steps until a fresh one arrives, so the captured state
            // matches the positions read right after it. The short sleeps give the socket time.
            peer.states.Clear();
            for (int i = 0; i < 60 && peer.states.Count == 0; i++)
            {
                Engine.Frame(1f / 60);
                System.Threading.Thread.Sleep(2);
                peer.Poll();
            }
            state = peer.states.Last();
            plane = Logic.clone.transform.position;
            coin = GameObject.FindWithTag("Coin").transform.position;
            coinId = spawner.identificationCoin;
            rocketId = spawner.rIP.idRocket;
            Play.NoErrors();
        }

        Play.Start("1");
        // Play.Start has just chosen a new RoomPort, and this peer binds it as host before the
        // game enters the room.
        using (Peer host = new Peer(hosting: true))
        {
            EnterRoom();
            Assert.True(host.Until(() => Logic.GetComponent<GPGSMultiplayer>().connect));
            Assert.False(Logic.GetComponent<GPGSMultiplayer>().thisHost);
            // Replaying the host's reliable start packet starts the match on the joining game.
            host.Send('R', new byte[] { 0, 115 });
            Assert.True(host.Until(() => Logic.gameStart));
            host.Send('U', state);
            Assert.True(host.Until(() => GameObject.FindWithTag("Coin") != null));
            host.Run(0.1f);

            // The recorded plane is more than 5 from the host spawn at x = −8, so finding clone2
            // near it shows the position came from the packet and not from the spawn.
            Assert.True(Vector2.Distance(plane, new Vector2(-8, 0)) > 5);
            Assert.True(Vector2.Distance(plane, Logic.clone2.transform.position) < 0.3f, Logic.clone2.transform.position.ToString());
            GameObject mirrored = GameObject.FindWithTag("Coin");
            // Positions are compared through Vector2.ToString, which rounds, so small float noise
            // is ignored.
            Assert.Equal(coin.ToString(), ((Vector2)mirrored.transform.position).ToString());
            Assert.Equal(coinId, mirrored.GetComponent<CoinMultiplayerLogick>().identificationCoin);
            Assert.Contains(GameObject.FindGameObjectsWithTag("Rocket"), r => r.GetComponent<RocketMultiplayer>().identification == rocketId);
            Play.NoErrors();
        }
    }
}
