// The host's part: sets the host up, loads the component and uses it as the host's UI would.
// Lines starting with ">" are what the host does; the others are what the host's side received.
using System;
using AutoRip;
using Host;
using ManagedInterfaces;
using SelenaBlock;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: HostRun SID [SID ...]   records each station, given by its SID");
            return 1;
        }
        HostLog.Echo = Console.WriteLine;
        var host = new HostInterfaces();
        AutoRipTormeraComponent component = AutoRipTormeraComponent.Instance();
        Do("initialize", () => component.initialize(host));
        Do("getInterfaces", () => component.getInterfaces(new InterfacesCollector()));
        Do("tormeraIsOperational", component.tormeraIsOperational);
        IRadioBussinessLogic logic = component.GetBussinessLogic();
        var bridge = (RadioBussinessLogic)logic.ManagedRadioBussinessLogic;
        Console.WriteLine("reporter running: " + ReporterRunning(bridge));
        foreach (string sid in args)
        {
            using (IRippingWrapper wrapper = logic.RipManagerWrapper.CreateRippingWrapper(new Station(sid)))
                Do("StartManual(true) " + sid, () => wrapper.StartManual(true));
            using (IRippingWrapper wrapper = logic.RipManagerWrapper.CreateRippingWrapper(new Station(sid)))
                Do("StartAutomatic " + sid, wrapper.StartAutomatic);
        }
        Do("OnPlayPause(true)", () => bridge.OnPlayPause(true));
        Do("OnPlayPause(false)", () => bridge.OnPlayPause(false));
        Do("OnLicenseChanged", bridge.OnLicenseChanged);
        Console.WriteLine("reporter running: " + ReporterRunning(bridge));
        Do("StopAllRipping", bridge.StopAllRipping);
        Do("tormeraIsClosing", component.tormeraIsClosing);
        return 0;
    }

    static void Do(string what, Action call)
    {
        Console.WriteLine("> " + what);
        call();
    }

    // The reporter keeps its running flag at 84.
    static unsafe bool ReporterRunning(RadioBussinessLogic bridge) => *(int*)((byte*)bridge.getWishReporter() + 84) != 0;
}
