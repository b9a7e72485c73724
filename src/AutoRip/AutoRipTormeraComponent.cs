/*
 * A single shared component that registers itself with the host as both the music-finder and the
 * track-cut realignment provider, and ties the host's lifecycle to the radio ripping bridge. The
 * host must call initialize before tormeraIsOperational or tormeraIsClosing, because both of those
 * use bussinessLogic, which is null until then. initialize builds the RadioBussinessLogic bridge,
 * and that bridge registers itself as the host logic's ManagedRadioBussinessLogic. This
 * registration is what lets StartOperations and StopOperations reach it.
 */
namespace AutoRip
{
    public class AutoRipTormeraComponent : ManagedInterfaces.ITormeraComponent, ManagedInterfaces.IAutoRipper4TrackCutRealignmentManager, ManagedInterfaces.IAutoRipper4MusicFinder
    {
        private static AutoRipTormeraComponent theComponent = null;

        private RipperCommandLineExecutor commandLineExecutor;
        private IRadioBussinessLogic bussinessLogic;
        private RadioBussinessLogic radioBussinessLogic;
        private ManagedInterfaces.ITormeraInterfaces tormeraInterfacesProvider;

        /// <summary>
        /// Creates the component on the first call and returns that same object on every later
        /// call, so all host hooks share one instance.
        /// </summary>
        static public AutoRipTormeraComponent Instance()
        {
            if (null == theComponent)
            {
                theComponent = new AutoRipTormeraComponent();
            }
            return theComponent;
        }
        /// <summary>
        /// The same object is handed to the collector for both interfaces.
        /// </summary>
        public virtual void getInterfaces(ManagedInterfaces.InterfacesCollector collector)
        {
            collector.setAutoRipper4MusicFinder(this);
            collector.setAutoRipper4TrackCutRealignmentManager(this);
        }
        public virtual ManagedInterfaces.IComponentThreadSafeOperations getComponentThreadSafeOperations()
        {
            // Returns null, so the host gets no thread-safe operations object from this component.
            ManagedInterfaces.IComponentThreadSafeOperations ret = null;
            return ret;
        }
        /// <summary>
        /// The host hands in its interfaces once; the bridge is made over the host's radio logic.
        /// </summary>
        public virtual void initialize(ManagedInterfaces.ITormeraInterfaces interfaces)
        {
            tormeraInterfacesProvider = interfaces;
            bussinessLogic = tormeraInterfacesProvider.getRadioBussinessLogic();
            radioBussinessLogic = new RadioBussinessLogic(tormeraInterfacesProvider);
        }
        public virtual void tormeraIsOperational() { StartOperations(); }
        public virtual void tormeraIsClosing() { StopOperations(); }
        public IRadioBussinessLogic GetBussinessLogic()
        {
            return bussinessLogic;
        }
        /// <summary>
        /// The pending command-line command runs first, and only then is the bridge told that the
        /// host is operational.
        /// </summary>
        private void StartOperations()
        {
            commandLineExecutor.ExecutePostGuiCmd(bussinessLogic);
            bussinessLogic.ManagedRadioBussinessLogic.OnTormeraIsOperational();
        }
        private void StopOperations()
        {
            bussinessLogic.ManagedRadioBussinessLogic.OnTormeraIsClosing();
        }
        private void DisplayFailedScheduledRecordings()
        {
        }
        /// <summary>
        /// The executor is created here rather than in initialize, so it exists whenever
        /// StartOperations runs.
        /// </summary>
        private AutoRipTormeraComponent()
        {
            bussinessLogic = null;
            radioBussinessLogic = null;
            commandLineExecutor = new RipperCommandLineExecutor(); ;
        }
    }
}
