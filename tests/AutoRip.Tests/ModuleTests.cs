/*
 * Checks parts of Module1 that stand apart from the bridge: cleanup handlers run when the
 * uninitializer's domain unload fires, small mappings and initializers, event setup, a
 * licence-manager handle kept in native memory, and sending and closing a real TCP socket through
 * libc. The socket test connects a client to a loopback listener, so whatever SendString writes
 * can be read back on the accepted server socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using ManagedInterfaces;
using TormeraComponents.Vc90;
using Xunit;

public unsafe class ModuleTests
{
    [Fact]
    public void CleanupHandlersRunLastInFirstOutAndReleaseTheConfig()
    {
        // Module1's static constructor has registered its cleanup once before the count is taken.
        Native.SetInt(Module1.GetCurrentConfig(), 0, 5);
        ModuleUninitializer uninitializer = ModuleUninitializer._ModuleUninitializer;
        int count = uninitializer.Count;
        Module1.RegisterStaticCleanup();
        Assert.Equal(count + 1, uninitializer.Count);
        var order = new List<int>();
        uninitializer.AddHandler((s, e) => order.Add(1));
        uninitializer.AddHandler((s, e) => order.Add(2));

        // The private unload handler is invoked directly; the later handler must run first, and
        // afterwards esy on the config gives 0 against the 5 written before.
        typeof(ModuleUninitializer).GetMethod("SingletonDomainUnload", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(uninitializer, new object[] { null, EventArgs.Empty });
        Assert.Equal(new[] { 2, 1 }, order);
        Assert.Equal(0, Module1.esy(Module1.GetCurrentConfig()));
    }

    [Fact]
    public void SmallRules()
    {
        // ET_1 and ET_2 map to MP3_128 and MP3_192, while 0 and 9 both fall back to MP3_96.
        Assert.Equal(new[] { IEncoder.ECustomFormat.MP3_128, IEncoder.ECustomFormat.MP3_192, IEncoder.ECustomFormat.MP3_96, IEncoder.ECustomFormat.MP3_96 },
            new[] { AutoRipFileProperties.EncodeType.ET_1, AutoRipFileProperties.EncodeType.ET_2, (AutoRipFileProperties.EncodeType)0, (AutoRipFileProperties.EncodeType)9 }.Select(Module1.EncodeType_to_ECustomFormat).ToArray());
        // Among these inputs, cpd is expected to be true only for 15, 16 and 17.
        Assert.Equal(new[] { false, true, true, true, false, false }, new[] { 14, 15, 16, 17, 18, -15 }.Select(Module1.cpd).ToArray());

        byte* info = (byte*)Module1.InitFingerprintCutInformation(Native.New<Fingerprint.FingerprintCutInformation>());
        // The ints at 0 to 16 and the longs at 24 and 32 must all read int.MaxValue.
        Assert.Equal(new long[] { int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue },
            new long[] { Native.Int(info, 0), Native.Int(info, 4), Native.Int(info, 8), Native.Int(info, 12), Native.Int(info, 16), *(long*)(info + 24), *(long*)(info + 32) });

        CCriticalSection* section = Native.New<CCriticalSection>();
        Assert.Equal(0, Module1.InitCriticalSection(section));
        Assert.Equal(unchecked((int)0x80070057), Module1.InitCriticalSection(null));

        CReporterQueue* queue = Native.New<CReporterQueue>();
        Native.SetInt(queue, 40, Module1.CreateEventW(true));
        Native.SetInt(queue, 44, Module1.CreateEventW(true));
        Native.SetInt(queue, 8, 1);
        // Both events start signaled and the int at 8 is 1; after the reset, only the event at 44
        // is unsignaled.
        Module1.ResetQueueEvent(queue);
        Assert.Equal(new[] { 0u, 258u }, new[] { Module1.WaitForSingleObject(Native.Int(queue, 40), 0), Module1.WaitForSingleObject(Native.Int(queue, 44), 0) });

        Module1.SET_CUSTOMPLAYER_PLAYINGSTATE(true);
        Assert.True(TabPlayingIconState.getIconState(ETabButtonsSelection.ETabButtonsSelection_CustomPlayer).IsVisible);

        LicenseManagerRoot* licence = Native.New<LicenseManagerRoot>();
        var validator = new Host.FeaturesValidator();
        *(int*)licence = (int)GCHandle.ToIntPtr(GCHandle.Alloc(validator));
        Assert.Same(validator, Module1.GetLicenseManager(licence));
        Module1.FreeLicenseManagerHandle(licence);
        Assert.Equal(0, *(int*)licence);
    }

    [DllImport("libc")]
    private static extern int socket(int domain, int type, int protocol);
    [DllImport("libc")]
    private static extern int dup(int fd);

    [Fact]
    public void SocketsSendTheStringAndCloseEvenWhenTheShutdownFails()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        client.Connect(listener.LocalEndpoint);
        Socket server = listener.AcceptSocket();
        CRTSocket* rtSocket = Native.New<CRTSocket>();
        Native.SetInt(rtSocket, 4, (int)client.Handle);
        std.cj* text = Native.New<std.cj>();
        foreach (string sent in new[] { "hello", "a string longer than fifteen" })
        {
            Module1.AssignString(text, (sbyte*)Marshal.StringToHGlobalAnsi(sent));
            Assert.Equal(sent.Length, Module1.SendString(rtSocket, text, (uint)sent.Length));
            var received = new byte[sent.Length];
            Assert.Equal(sent.Length, server.Receive(received));
            Assert.Equal(sent, System.Text.Encoding.ASCII.GetString(received));
        }

        uint error = 0;
        int unconnected = socket(2, 1, 0);
        // Shutting down an unconnected socket fails, so -1 comes back with an error; closesocket
        // failing afterwards shows that the descriptor was closed anyway.
        Assert.Equal(-1, Module1.close_socket(unconnected, &error));
        Assert.NotEqual(0u, error);
        Assert.Equal(-1, Module1.closesocket((uint)unconnected));

        // A copy of the client's descriptor: Mono keeps its own table of the descriptors it opened.
        error = 0;
        Assert.Equal(0, Module1.close_socket(dup((int)client.Handle), &error));
        Assert.Equal(0u, error);
        // The 0-byte read comes from the shutdown, which acts on the socket behind both
        // descriptors; closing only the duplicate would not end the connection while client.Handle
        // is still open.
        Assert.Equal(0, server.Receive(new byte[1]));
        client.Close();
        listener.Stop();
    }
}
