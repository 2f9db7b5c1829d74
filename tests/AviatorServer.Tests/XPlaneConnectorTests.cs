using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Text;
using XPlaneConnector;

namespace AviatorServer.Tests;

public class XPlaneConnectorTests
{
    // The connector's subscribe/answer loop against a UDP socket the test holds in X-Plane's place.
    [Fact]
    public async Task Subscription_answers_update_one_element()
    {
        using UdpClient xplane = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        // Port 0 lets the OS choose a free port, which is then handed to the connector as
        // X-Plane's.
        var connector = new XPlaneConnector.XPlaneConnector("127.0.0.1", ((IPEndPoint)xplane.Client.LocalEndPoint).Port);
        connector.Start(true);
        var seen = new List<DataRefElement>();
        connector.Subscribe("sim/flightmodel/position/latitude", 2, e => { lock (seen) seen.Add(e); }, false);

        // Request: "RREF\0", int frequency, int index, dataref in 400 bytes.
        UdpReceiveResult request = await xplane.ReceiveAsync().WaitAsync(TimeSpan.FromSeconds(5));
        byte[] p = request.Buffer;
        Assert.Equal("RREF\0", Encoding.ASCII.GetString(p, 0, 5));
        // 2 is the frequency passed to Subscribe below.
        Assert.Equal(2, BinaryPrimitives.ReadInt32LittleEndian(p.AsSpan(5)));
        Assert.Equal("sim/flightmodel/position/latitude", Encoding.ASCII.GetString(p, 13, 400).TrimEnd('\0'));
        // The connector chooses the index, and answers must echo it back to reach the
        // subscription.
        int index = BinaryPrimitives.ReadInt32LittleEndian(p.AsSpan(9));

        // Answers: "RREF," then (int index, float value) pairs, sent back to the requester.
        foreach (float value in new[] { 47.46f, 47.47f })
        {
            // 13 bytes: a 5-byte header, a 4-byte index and a 4-byte float.
            byte[] answer = new byte[13];
            Encoding.ASCII.GetBytes("RREF,").CopyTo(answer, 0);
            BinaryPrimitives.WriteInt32LittleEndian(answer.AsSpan(5), index);
            BinaryPrimitives.WriteSingleLittleEndian(answer.AsSpan(9), value);
            await xplane.SendAsync(answer, answer.Length, request.RemoteEndPoint);
        }
        // Waits up to 50 × 100 ms = 5 s for both answers.
        for (int i = 0; i < 50 && seen.Count < 2; i++) await Task.Delay(100);
        connector.Stop(1000);

        Assert.Equal(2, seen.Count);
        // Both callbacks receive one element updated in place, so only the last value, 47.47, can
        // be checked.
        Assert.Same(seen[0], seen[1]);
        Assert.Equal("sim/flightmodel/position/latitude", seen[1].DataRef);
        Assert.Equal(47.47f, seen[1].Value);
    }
}
