/*
 * Checks that the component singleton hands itself to the host collector as both the music finder
 * and the track-cut realignment manager, and that it offers no thread-safe operations.
 */
using AutoRip;
using ManagedInterfaces;
using Xunit;

public class RegistrationTests
{
    [Fact]
    public void TheOneComponentIsHandedToTheHostInBothRoles()
    {
        AutoRipTormeraComponent component = AutoRipTormeraComponent.Instance();
        var collector = new InterfacesCollector();
        component.getInterfaces(collector);

        Assert.Same(component, AutoRipTormeraComponent.Instance());
        Assert.Same(component, collector.MusicFinder);
        Assert.Same(component, collector.TrackCutRealignmentManager);
        Assert.Null(component.getComponentThreadSafeOperations());
    }
}
