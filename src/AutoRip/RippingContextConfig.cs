/*
 * Configuration handed to the ripping thread context. Each property queries the current native
 * config at the time it is read, so a change to the config shows up on the next read without
 * rebuilding this object. Dispose has nothing to release.
 */
using System;

namespace AutoRip
{
    public class RippingContextConfig : IDisposable
    {
        unsafe public virtual bool StopIfTrackIsTooLong
        {
            get { return Module1.GetStopIfLongTrackState(Module1.GetCurrentConfig()); }
        }

        unsafe public virtual int StopIfTrackIsLongerThan
        {
            // The native maximum long-track value is cast to int.
            get { return (int)Module1.GetMaxLongTrackValue(Module1.GetCurrentConfig()); }
        }

        unsafe public virtual bool StopIfStationIsFarEast
        {
            get { return Module1.DetectFarEastStations(Module1.GetCurrentConfig()); }
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
